/*
 * Permission handler for bookable, access-list-controlled business objects: creation and writing
 * are refused for everyone and both predicates are null, so only the access-list edit check can
 * grant anything.
 */
using Telrovik.DataModels.Permission;
using Telrovik.DataModels.Staff;
using System;
using System.Linq;
using System.Linq.Expressions;

namespace Telrovik.DataModels.Business
{
    internal class BusinessBaseObjectPermissionHandler<T> : IEntityPermissionHandler<T>, IAccessControlListPermissionHandler<T>
        where T : BusinessBaseObject, IBusinessBaseBebuchbar, IAccessListControlled
    {
        public bool CanCreate(Person person)
        {
            return false;
        }

        public virtual Expression<Func<T, bool>> GetPredicate(Person person)
        {
            return null;
        }

        public Expression<Func<T, bool>> GetRequiredPredicate(Person person)
        {
            return null;
        }

        public bool IsWritable(T entity, Person person)
        {
            return false;
        }

        /// <summary>
        /// The cast throws InvalidCastException for an object that is not a T.
        /// </summary>
        public bool IsWritable(object entity, Person person)
        {
            return IsWritable((T)entity, person);
        }

        /// <summary>
        /// Returns true when the person holds StammdatenBearbeiten and either no new list is given
        /// or their own person entry is unchanged (absent in both lists, or equal); otherwise null.
        /// SingleOrDefault throws if either list holds two entries for the person.
        /// </summary>
        public bool? CanEditACL(T entity, Person person, AccessControlList newACL)
        {
            if (person.SatisfiesFunction(Shared.Functions.StammdatenBearbeiten))
            {
                if (newACL is null)
                    return true;
                var existingPP = entity.AccessControlList.Persons.SingleOrDefault(e => e.PrincipalId == person.Id);
                var newPP = newACL.Persons.SingleOrDefault(e => e.PrincipalId == person.Id);
                if (existingPP is null && newPP is null)
                    return true;
                if (existingPP != null && newPP != null && existingPP.Equals(newPP))
                    return true;
            }
            return null;
        }
    }
}
