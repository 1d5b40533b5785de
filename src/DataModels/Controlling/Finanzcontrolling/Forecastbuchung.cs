/*
 * Forecast booking that links to the forecast booking it cancels.
 */
using Telrovik.DataModels.Permission;


namespace Telrovik.DataModels.Controlling.Finanzcontrolling
{
	[PermissionHandler(typeof(ForecastbuchungPermissionHandler))]
	public class Forecastbuchung : Planungsbuchung, IStornobuchung
	{
		public virtual Forecastbuchung Storniert { get; set; }

		Buchung IStornobuchung.Storniert
		{
			get => Storniert;
			// A Buchung that is not a Forecastbuchung throws InvalidCastException here; null
			// passes through.
			set => Storniert = (Forecastbuchung)value;
		}
	}
}
