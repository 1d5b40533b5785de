/*
 * Per-person permission checks: the non-generic form checks writes on any object and checks
 * creation, while the generic form adds predicates over T and a typed IsWritable.
 */
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Staff;
using System;
using System.Linq.Expressions;

namespace Telrovik.DataModels.Permission
{
    public interface IEntityPermissionHandler
    {
        bool IsWritable(Object entity, Person person);

        bool CanCreate(Person person);
    }

    public interface IEntityPermissionHandler<T> : IEntityPermissionHandler where T : EntityBase
    {
        /// <summary>
        /// Returns an expression tree rather than a delegate, so a LINQ provider can translate it
        /// into a query filter.
        /// </summary>
        Expression<Func<T, bool>> GetPredicate(Person person);

        Expression<Func<T, bool>> GetRequiredPredicate(Person person);

        bool IsWritable(T entity, Person person);
    }
}
