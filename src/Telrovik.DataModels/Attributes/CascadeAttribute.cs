/*
 * Property marker whose IsCascading flag is true when applied without arguments and otherwise
 * takes the given value.
 */
using System;

namespace Telrovik.DataModels.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class CascadeAttribute : Attribute
    {
        public CascadeAttribute()
        {
            IsCascading = true;
        }

        public CascadeAttribute(bool isCascading)
        {
            IsCascading = isCascading;
        }

        public bool IsCascading { get; }
    }
}
