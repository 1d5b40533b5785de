using System.Data.Entity.ModelConfiguration;


namespace Telrovik.DataModels.Controlling.Finanzcontrolling
{
	public class PlanbuchungConfiguration : EntityTypeConfiguration<Planbuchung>
	{
		/// <summary>
		/// Cascade delete is off, so deleting a cancelled Planbuchung does not delete the reversal
		/// that references it.
		/// </summary>
		public PlanbuchungConfiguration()
		{
			// A Planbuchung can point to another Planbuchung, which was cancelled by this
			this.HasOptional(t => t.Storniert)
				.WithMany()
				.HasForeignKey(e => e.StorniertId)
				.WillCascadeOnDelete(false);
		}
	}
}
