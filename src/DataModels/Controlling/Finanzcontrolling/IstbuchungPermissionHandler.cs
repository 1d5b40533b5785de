/*
 * Controls creation and editing of actual bookings. Creation needs the general Finanzcontrolling
 * function, while editing depends on the booking's source: the two listed sources use cost-type
 * full access and the current system year in place of the base object checks.
 */
using Telrovik.DataModels.Controlling.Common;
using Telrovik.DataModels.Permission;
using Telrovik.DataModels.Staff;
using static Telrovik.Shared.Functions;
using Telrovik.Utils.Settings;


namespace Telrovik.DataModels.Controlling.Finanzcontrolling
{
	public class IstbuchungPermissionHandler : BuchungPermissionHandler<Istbuchung>, IEntityPermissionHandler<Istbuchung>, IEntityPermissionHandler
	{
		public override bool CanCreate(Person person)
		{
			return person.SatisfiesFunction(ControllingFunctions.Finanzcontrolling);
		}

		public override bool IsWritable(Istbuchung entity, Person person)
		{
			// Bei diesen Fremdsystemen dürfen nur Abbuchungen für Aufträge aus dem Finanzcontrolling vorgenommen werden.
			if (entity.Quelle == Istbuchung.IblAuftragQuelle || entity.Quelle == Istbuchung.IblQuelle)
			{
				// All three conditions must hold, and this branch has no admin exception, so a
				// period outside the system date's year is never writable.
				return person.SatisfiesFunction(ControllingFunctions.Finanzcontrolling)
						&& PermissionChecker.HasKostenartVollzugriff(entity, person)
						&& entity.Periode.Year == SettingsProvider<Settings>.Default.SystemDate.Year;
			}
			else
			{
				// Any other source needs the narrower Ist function plus the inherited object
				// checks.
				return person.SatisfiesFunction(ControllingFunctions.FinanzcontrollingFunctions.Ist)
						&& CheckObjectPermissions(entity, person);
			}
		}
	}
}
