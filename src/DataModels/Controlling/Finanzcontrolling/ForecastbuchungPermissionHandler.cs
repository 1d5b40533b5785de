/*
 * Controls creation and editing of forecast bookings; both require the Forecast function, and
 * editing also runs the Planungsbuchung object checks.
 */
using System;
using Telrovik.DataModels.Staff;
using static Telrovik.Shared.Functions;
using Telrovik.Utils.Settings;


namespace Telrovik.DataModels.Controlling.Finanzcontrolling
{
	public class ForecastbuchungPermissionHandler : PlanungsbuchungPermissionHandler<Forecastbuchung>
	{
		public override bool CanCreate(Person person)
		{
			return person.SatisfiesFunction(ControllingFunctions.FinanzcontrollingFunctions.Forecast);
		}

		public override bool IsWritable(Forecastbuchung entity, Person person)
		{
			// Admins skip the year check but still need the Forecast function and the object
			// checks.
			if ((CheckDate(entity.Periode) || person.IsAdmin) && CanCreate(person))
			{
				return CheckObjectPermissions(entity, person);
			}

			return false;
		}

		public static bool CheckDate(DateTime periode)
		{
			return periode.Year == SettingsProvider<Settings>.Default.SystemDate.Year;
		}
	}
}
