/*
 * Marker attribute for classes with no members, so any effect comes from code that looks for it.
 */
using System;

namespace Telrovik.DataModels.Permission
{
    [AttributeUsage(AttributeTargets.Class)]
	public sealed class TasksOnReadAttribute : Attribute { }
}
