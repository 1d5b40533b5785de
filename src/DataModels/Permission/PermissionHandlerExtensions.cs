/*
 * Decides whether a person may write an entity by trying three sources in turn: responsibility
 * ids, access control list entries, and a handler named by PermissionHandlerAttribute. The first
 * source that grants write returns true.
 */
using System.Linq;
using System.Reflection;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Interfaces;
using Telrovik.DataModels.Staff;

namespace Telrovik.DataModels.Permission
{
	internal static class PermissionHandlerExtensions
	{
		public static bool IsWritable<T>(this T entity, Person person) where T : EntityBase
		{
			// Records whether any rule applies to the entity; when none does, every person may
			// write it.
			var permissionsSpecified = false;

			if (entity is IResponsible responsible)
			{
				permissionsSpecified = true;

				if (responsible.VerantwortlicherId == person.Id || responsible.StellvertreterId == person.Id)
				{
					return true;
				}
			}

			if (entity is IAccessListControlled accessListControlled)
			{
				permissionsSpecified = true;

				// Write comes from a direct entry whose Permission includes Write, or from a group
				// row for this person with CanWrite set. A null list grants nothing.
				if (accessListControlled.AccessControlList != null &&
				    (accessListControlled.AccessControlList.Persons.Any(x => x.PrincipalId == person.Id && x.Permission.HasFlag(PermissionAccess.Write)) ||
				     accessListControlled.AccessControlList.Groups.Any(g => g.Intermediates.Any(x => x.PersonId == person.Id && x.CanWrite))))
				{
					return true;
				}
			}

			var handlerAttribute = entity.GetType().GetCustomAttribute<PermissionHandlerAttribute>();

			if (handlerAttribute != null)
			{
				permissionsSpecified = true;

				// A new handler instance is created on every call.
				if (((IEntityPermissionHandler) System.Activator.CreateInstance(handlerAttribute.HandlerType)).IsWritable(entity, person))
				{
					return true;
				}
			}

			// Example: an entity with neither interface nor attribute returns true. An
			// IResponsible entity where neither VerantwortlicherId nor StellvertreterId matches,
			// and no other rule applies, returns false.
			return !permissionsSpecified;
		}
	}
}
