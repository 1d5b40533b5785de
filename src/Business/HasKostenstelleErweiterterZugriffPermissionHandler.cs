using Telrovik.DataModels.Controlling.Common;
using Telrovik.DataModels.Permission;
using Telrovik.DataModels.Staff;
using System;
using System.Linq.Expressions;

namespace Telrovik.DataModels.Business
{
    /// <summary>
    /// Lässt Objekte zu, deren Kostenstelle die Person mit erweitertem Zugriff berechtigt oder verantwortet.
    /// </summary>
    internal class HasKostenstelleErweiterterZugriffPermissionHandler<T> : BusinessBaseObjectPermissionHandler<T>
        where T : BusinessBaseObject, IBusinessBaseBebuchbar, IAccessListControlled, IHasKostenstelle
    {
        public override Expression<Func<T, bool>> GetPredicate(Person person)
        {
            return e => e.Kostenstelle != null && PermissionChecker.HasKostenstelleVollzugriff(e, person);
        }
    }
}
