/*
 * Adds a required filter that keeps only Auftragsarten whose Kostenart
 * PermissionChecker.IsKostenartAllowed accepts with the flag set to true.
 */
using System;
using System.Linq.Expressions;
using Telrovik.DataModels.Controlling.Common;
using Telrovik.DataModels.Permission;
using Telrovik.DataModels.Staff;

namespace Telrovik.DataModels.Controlling.IBL {
    internal class AuftragsartPermissionHandler : VollzugriffPermissionHandler<Auftragsart> {
        public override Expression<Func<Auftragsart, bool>> GetRequiredPredicate(Person person) => 
            e => PermissionChecker.IsKostenartAllowed(e, person, true);
    }
}
