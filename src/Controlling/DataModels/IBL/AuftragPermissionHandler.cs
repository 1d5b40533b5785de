/*
 * Decides which Auftrag records a person may see and change. Every PermissionChecker call looks at
 * the Auftragsart's Kostenart, at the Kostenstelle of the Auftragsart or the Auftrag, or at the
 * Auftrag's Kostenträger. GetRequiredPredicate builds a query filter from these checks, and
 * IsWritable runs a comparable chain on one loaded entity. Creation is always allowed, and
 * GetPredicate adds no filter by returning null.
 */
using System;
using System.Linq.Expressions;
using Telrovik.DataModels.Controlling.Common;
using Telrovik.DataModels.Permission;
using Telrovik.DataModels.Staff;

using static Telrovik.Shared.Functions;

namespace Telrovik.DataModels.Controlling.IBL {
    internal class AuftragPermissionHandler : EntityPermissionHandler<Auftrag> {
        public override bool CanCreate(Person person) => true;

        public override Expression<Func<Auftrag, bool>> GetPredicate(Person person) => null;

        public override Expression<Func<Auftrag, bool>> GetRequiredPredicate(Person person) {
            // SatisfiesFunction is evaluated before the lambda is built, so the expression
            // captures only the resulting bool and does not call it inside the query.
            bool isZentralePlanungPermissioned = person.SatisfiesFunction(ControllingFunctions.ZentralePlanung);

            // The filter hides closed orders whose Auftragsart is soft-deleted and rejects denied
            // Kostenarten. It also rejects ZentralePlanung Kostenarten unless the person has that
            // function. Access is then granted through full Kostenart access without a
            // Kostenstelle denial on the Auftragsart. Otherwise it needs an allowed Kostenart plus
            // one of: full Kostenstelle access, full access to a present Kostenträger, or allowed
            // Kostenstelle together with an allowed present Kostenträger.
            return e => !(e.Abschlussdatum.HasValue && e.Auftragsart.DeletedAt.HasValue)
                && !PermissionChecker.IsKostenartDenied(e.Auftragsart, person)
                && (!e.Auftragsart.Kostenart.ZentralePlanung || isZentralePlanungPermissioned)
                && ((PermissionChecker.HasKostenartVollzugriff(e.Auftragsart, person)
                        && !PermissionChecker.IsKostenstelleDenied(e.Auftragsart, person))
                    || (PermissionChecker.IsKostenartAllowed(e.Auftragsart, person, false)
                        && (PermissionChecker.HasKostenstelleVollzugriff(e, person)
                            || (e.Kostenträger != null
                                && PermissionChecker.HasKostenträgerVollzugriff(e, person))
                            || (PermissionChecker.IsKostenstelleAllowed(e, person, true)
                                && e.Kostenträger != null
                                && PermissionChecker.IsKostenträgerAllowed(e, person, true)))));
        }

        /// <summary>
        /// The checks run in order, and the first one that decides returns, so denials placed
        /// earlier override grants placed later.
        /// </summary>
        public override bool IsWritable(Auftrag entity, Person person) {
            if (PermissionChecker.IsKostenartDenied(entity.Auftragsart, person))
                return false;

            if (entity.Auftragsart.Kostenart.ZentralePlanung == true && !person.SatisfiesFunction(ControllingFunctions.ZentralePlanung))
                return false;

            // Full Kostenart access returns true before any check on the Auftrag's own
            // Kostenstelle or Kostenträger.
            if (PermissionChecker.HasKostenartVollzugriff(entity.Auftragsart, person) && !PermissionChecker.IsKostenstelleDenied(entity.Auftragsart, person))
                return true;

            if (!PermissionChecker.IsKostenartAllowed(entity.Auftragsart, person, false))
                return false;

            // An order without a Kostenstelle is writable as soon as its Kostenart is allowed.
            if (entity.Kostenstelle == null)
                return true;

            // Because && binds tighter than ||, the Kostenträger denial is checked only when a
            // Kostenträger is present.
            if (PermissionChecker.IsKostenstelleDenied(entity, person) || entity.Kostenträger != null && PermissionChecker.IsKostenträgerDenied(entity, person))
                return false;

            if (PermissionChecker.HasKostenstelleVollzugriff(entity, person) || entity.Kostenträger != null && PermissionChecker.HasKostenträgerVollzugriff(entity, person))
                return true;

            // Without a Kostenträger and without full access, the order is not writable.
            if (entity.Kostenträger == null)
                return false;

            // Both the Kostenstelle and the Kostenträger must pass, each in its
            // allowed-or-responsible form.
            return PermissionChecker.IsKostenstelleAllowedOrResponsible(entity, person, false)
                   && PermissionChecker.IsKostenträgerAllowedOrResponsible(entity, person, false);
        }
    }
}
