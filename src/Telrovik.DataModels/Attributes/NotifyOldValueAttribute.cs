/*
 * Empty class marker; it has effect only where other code checks for it.
 */
using System;

namespace Telrovik.DataModels.Attributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class NotifyOldValueAttribute : Attribute
    {
    }
}
