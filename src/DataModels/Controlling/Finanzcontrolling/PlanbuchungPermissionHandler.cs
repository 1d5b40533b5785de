/*
 * Controls creation and editing of plan bookings by how far their period lies beyond the current
 * system year.
 */
using Telrovik.DataModels.Permission;
using Telrovik.DataModels.Staff;
using static Telrovik.Shared.Functions;
using Telrovik.Utils.Settings;
using System;


namespace Telrovik.DataModels.Controlling.Finanzcontrolling
{
	public class PlanbuchungPermissionHandler : PlanungsbuchungPermissionHandler<Planbuchung>
	{
		public override bool CanCreate(Person person)
		{
			return FunctionRequirement.Satisfies(person,
				ControllingFunctions.FinanzcontrollingFunctions.Plan,
				ControllingFunctions.FinanzcontrollingFunctions.MittelfristigePläne);
		}

		public override bool IsWritable(Planbuchung entity, Person person)
		{
			return CheckDateAndFunctionPermission(entity.Periode, person) && CheckObjectPermissions(entity, person);
		}

		/// <summary>
		/// With system year Y, a period in Y+1 needs the Plan function and a period in Y+2 or later
		/// needs MittelfristigePläne, so creation may succeed while writing fails. Periods in Y or
		/// earlier are writable only for admins, who pass for any year.
		/// </summary>
		public static bool CheckDateAndFunctionPermission(DateTime periode, Person person)
		{
			return (periode.Year == SettingsProvider<Settings>.Default.SystemDate.Year + 1 && person.SatisfiesFunction(ControllingFunctions.FinanzcontrollingFunctions.Plan))
				|| (periode.Year >= SettingsProvider<Settings>.Default.SystemDate.Year + 2 && person.SatisfiesFunction(ControllingFunctions.FinanzcontrollingFunctions.MittelfristigePläne))
				|| person.IsAdmin;
		}
	}
}
