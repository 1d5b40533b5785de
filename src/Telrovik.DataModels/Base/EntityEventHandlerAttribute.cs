/*
 * Names a handler type for an entity class; several may be stacked, and lookups that include
 * inheritance find it on subclasses such as Kontengruppe.
 */
using System;

namespace Telrovik.DataModels.Base
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class EntityEventHandlerAttribute : Attribute
    {
        public Type EventHandlerType { get; private set; }

        public EntityEventHandlerAttribute(Type eventHandlerType)
        {
            EventHandlerType = eventHandlerType;
        }
    }
}
