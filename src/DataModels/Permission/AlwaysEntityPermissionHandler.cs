/*
 * Adds no members of its own; it only makes an EntityPermissionHandler also implement
 * IAlwaysEntityPermissionHandler for the same type.
 */
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Staff;

namespace Telrovik.DataModels.Permission
{
	public abstract class AlwaysEntityPermissionHandler<T> : EntityPermissionHandler<T>, IAlwaysEntityPermissionHandler<T> where T : EntityBase { }
}
