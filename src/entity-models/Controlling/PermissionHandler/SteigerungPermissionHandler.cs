/*
 * Permission handler for Steigerung. Creation is open to all, and there is no optional predicate.
 * Reading and writing both depend on PermissionChecker.IsKostenartAllowed, called with the flag
 * set to true.
 */
using Telrovik.DataModels.Controlling.Common;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Telrovik.DataModels.Permission;
using Telrovik.DataModels.Staff;
using System;
using System.Linq.Expressions;

namespace Telrovik.DataModels.Controlling.Finanzcontrolling
{
    class SteigerungPermissionHandler : IEntityPermissionHandler<Steigerung>
    {
        public bool CanCreate(Person person) =>
            true;

        public Expression<Func<Steigerung, bool>> GetPredicate(Person person) =>
            null;

        public Expression<Func<Steigerung, bool>> GetRequiredPredicate(Person person) =>
            s => PermissionChecker.IsKostenartAllowed(s, person, true);

        public bool IsWritable(Steigerung entity, Person person) =>
            PermissionChecker.IsKostenartAllowed(entity, person, true);

        /// <summary>
        /// The untyped overload casts, so passing anything other than a Steigerung throws
        /// InvalidCastException.
        /// </summary>
        public bool IsWritable(object entity, Person person) =>
            IsWritable((Steigerung)entity, person);
    }
}
