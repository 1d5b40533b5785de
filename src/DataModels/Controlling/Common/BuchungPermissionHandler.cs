/*
 * Gives bookings one required read rule over their Kostenart, Kostenstelle, Kostenträger and
 * Projekt, with no optional predicate. Object checks reuse the invoice split rule.
 */
using System;
using System.Linq.Expressions;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Telrovik.DataModels.Permission;
using Telrovik.DataModels.Rechnung;
using Telrovik.DataModels.Staff;

namespace Telrovik.DataModels.Controlling.Common
{
	/// <summary>
	/// Objektberechtigungen einer Buchung: dieselbe Regel wie für eine Aufteilung (<see cref="RechnungPermissionHandler.IsAufteilungPermissioned"/>).
	/// </summary>
	public abstract class BuchungPermissionHandler<T> : EntityPermissionHandler<T>
		where T : Buchung
	{
		public override Expression<Func<T, bool>> GetPredicate(Person person)
		{
			return null;
		}

		/// <summary>
		/// Because &amp;&amp; binds tighter than ||, any denial excludes the booking first, and
		/// full access on the Kostenart alone is enough. Otherwise the Kostenart must be allowed
		/// plus one of these: full access on another present dimension, or an allowed Kostenstelle
		/// with at least one Kostenträger or Projekt, each present one allowed. A booking with only
		/// a merely allowed Kostenstelle fails.
		/// </summary>
		public override Expression<Func<T, bool>> GetRequiredPredicate(Person person)
		{
			return e => !PermissionChecker.IsAnyDenied(e, person)
				&& (PermissionChecker.HasKostenartVollzugriff(e, person)
					|| PermissionChecker.IsKostenartAllowed(e, person, false)
						&& (PermissionChecker.HasKostenstelleVollzugriff(e, person)
							|| e.Kostenträger != null && PermissionChecker.HasKostenträgerVollzugriff(e, person)
							|| e.Projekt != null && PermissionChecker.HasProjektVollzugriff(e, person)
							|| PermissionChecker.IsKostenstelleAllowed(e, person, false)
								&& (e.Kostenträger != null || e.Projekt != null)
								&& (e.Kostenträger == null || PermissionChecker.IsKostenträgerAllowed(e, person, false))
								&& (e.Projekt == null || PermissionChecker.IsProjektAllowed(e, person, false))));
		}

		protected virtual bool CheckObjectPermissions(T entity, Person person)
		{
			return RechnungPermissionHandler.IsAufteilungPermissioned(entity, person);
		}
	}
}
