/*
 * Abstract base for access-list entries that holds their extended permission flags and an
 * explicitly implemented principal.
 */
namespace Telrovik.DataModels.Permission
{
	public abstract class AccessListItem : Base.Minimal, IAccessListItem
	{
		IPrincipal IAccessListItem.Principal { get; set; }

		public ExtendedPermission ExtendedPermissions { get; set; }
	}
}
