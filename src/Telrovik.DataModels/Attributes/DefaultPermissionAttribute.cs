/*
 * Class attribute with CanWrite and CanCreate flags, both false unless set, as Saisonkurve sets
 * them.
 */
using System;

namespace Telrovik.DataModels.Attributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DefaultPermissionAttribute : Attribute
    {
        public bool CanWrite { get; set; }

        public bool CanCreate { get; set; }
    }
}
