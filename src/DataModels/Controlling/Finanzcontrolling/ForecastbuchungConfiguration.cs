using System.Data.Entity.ModelConfiguration;


namespace Telrovik.DataModels.Controlling.Finanzcontrolling
{
	public class ForecastbuchungConfiguration : EntityTypeConfiguration<Forecastbuchung>
	{
		/// <summary>
		/// Cascade delete is off, so deleting a cancelled forecast does not delete the reversal
		/// that references it.
		/// </summary>
		public ForecastbuchungConfiguration()
		{
			// A Forecast can point to another forecast, which was cancelled by this
			this.HasOptional(t => t.Storniert)
				.WithMany()
				.HasForeignKey(e => e.StorniertId)
				.WillCascadeOnDelete(false);
		}
	}
}
