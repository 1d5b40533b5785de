/*
 * Names the handler type that PermissionHandlerExtensions.IsWritable creates through
 * Activator.CreateInstance. That type therefore needs a parameterless constructor and must
 * implement IEntityPermissionHandler.
 */
using System;

namespace Telrovik.DataModels.Permission
{
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
	public sealed class PermissionHandlerAttribute : Attribute
	{
		public Type HandlerType { get; private set; }

		public PermissionHandlerAttribute(Type handlerType)
		{
			HandlerType = handlerType;
		}
	}
}
