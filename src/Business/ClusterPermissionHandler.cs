/*
 * Permission handlers for summary business objects: creating and writing need the
 * StammdatenBearbeiten function and GetPredicate returns null, while the Cluster variant narrows
 * results by the projects below it.
 */
using DelegateDecompiler;
using Telrovik.DataModels.Controlling.Common;
using Telrovik.DataModels.Interfaces;
using Telrovik.DataModels.Permission;
using Telrovik.DataModels.Staff;
using System;
using System.Linq;
using System.Linq.Expressions;

namespace Telrovik.DataModels.Business
{
    internal class ClusterPermissionHandler : BusinessBaseSummePermissionHandler<Cluster>
    {
        public override Expression<Func<Cluster, bool>> GetRequiredPredicate(Person person)
        {
            // A Cluster qualifies only if some descendant Projekt without DeletedAt is allowed for
            // the person, counting responsibility and honouring Deny entries; a Cluster with no
            // such project is excluded.
            return e => e.AllChildren.OfType<Projekt>().Any(c => !c.DeletedAt.HasValue && c.IsAllowed(person, true));
        }
    }

    internal abstract class BusinessBaseSummePermissionHandler<T> : EntityPermissionHandler<T>
        where T : BusinessBaseObject, IBusinessBaseSumme
    {
        public override bool CanCreate(Person person)
        {
            return person.SatisfiesFunction(Shared.Functions.StammdatenBearbeiten);
        }

        public override Expression<Func<T, bool>> GetPredicate(Person person)
        {
            return null;
        }

        public override bool IsWritable(T entity, Person person)
        {
            return person.SatisfiesFunction(Shared.Functions.StammdatenBearbeiten);
        }
    }
}
