/*
 * Decides whether a person may give an entity a new AccessControlList, and the nullable bool
 * leaves room for no answer.
 */
using Telrovik.DataModels.Staff;

namespace Telrovik.DataModels.Permission
{
    public interface IAccessControlListPermissionHandler<T> where T : IAccessListControlled
    {
        bool? CanEditACL(T entity, Person person, AccessControlList newACL);
    }
}
