/*
 * Exposes the principal that an access-list entry belongs to; AccessListItem and AccessListPerson
 * implement it explicitly.
 */
namespace Telrovik.DataModels.Permission
{
	public interface IAccessListItem
	{
		IPrincipal Principal { get; set; }
	}
}
