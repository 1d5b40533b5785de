/*
 * Generic handler that lets anyone create an entity but restricts reading and writing to persons
 * with full access on the entity's Kostenart. It has no optional predicate (null).
 */
using System;
using System.Linq.Expressions;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Permission;
using Telrovik.DataModels.Staff;

namespace Telrovik.DataModels.Controlling.Common
{
    class VollzugriffPermissionHandler<T> : EntityPermissionHandler<T> where T : EntityBase, IHasKostenart
    {
        public override bool CanCreate(Person person) => true;

        public override Expression<Func<T, bool>> GetPredicate(Person person) => null;

        /// <summary>
        /// Uses the same check as IsWritable, so entities a person may query are the ones they may
        /// change.
        /// </summary>
        public override Expression<Func<T, bool>> GetRequiredPredicate(Person person) =>
            e => PermissionChecker.HasKostenartVollzugriff(e, person);

        public override bool IsWritable(T entity, Person person) =>
            PermissionChecker.HasKostenartVollzugriff(entity, person);
    }
}
