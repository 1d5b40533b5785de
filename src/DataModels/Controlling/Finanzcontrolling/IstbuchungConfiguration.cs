using System.Data.Entity.ModelConfiguration;


namespace Telrovik.DataModels.Controlling.Finanzcontrolling
{
	public class IstbuchungConfiguration : EntityTypeConfiguration<Istbuchung>
	{
		/// <summary>
		/// Cascade delete is off, so deleting a cancelled Istbuchung does not delete the reversal
		/// that references it.
		/// </summary>
		public IstbuchungConfiguration()
		{
			// An Istbuchung can point to another Istbuchung, which was cancelled by this
			this.HasOptional(t => t.Storniert)
				.WithMany()
				.HasForeignKey(e => e.StorniertId)
				.WillCascadeOnDelete(false);
		}
	}
}
