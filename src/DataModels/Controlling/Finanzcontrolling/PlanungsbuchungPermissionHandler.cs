/*
 * Shared base for plan and forecast permission handlers, adding object-level rules before the
 * general booking checks.
 */
using Telrovik.DataModels.Controlling.Common;
using Telrovik.DataModels.Permission;
using Telrovik.DataModels.Staff;
using static Telrovik.Shared.Functions;
using Telrovik.Utils.Settings;


namespace Telrovik.DataModels.Controlling.Finanzcontrolling
{
	public abstract class PlanungsbuchungPermissionHandler<T> : BuchungPermissionHandler<T>, IAlwaysEntityPermissionHandler<T>
		where T : Planungsbuchung
	{
		protected override bool CheckObjectPermissions(T entity, Person person)
		{
			// Bookings tied to a Planstand are frozen, even for admins, because this check
			// precedes the admin shortcut.
			if (entity.Planstand != null)
			{
				return false;
			}

			if (person.IsAdmin)
			{
				return true;
			}

			return base.CheckObjectPermissions(entity, person);
		}

		public static bool CheckZentralePlanung(bool kostenartHasZentralePlanung, Person person)
		{
			// Only cost types with central planning require the ZentralePlanung function.
			return !kostenartHasZentralePlanung || person.SatisfiesFunction(ControllingFunctions.ZentralePlanung);
		}

	}
}
