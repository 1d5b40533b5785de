/*
 * Property attribute holding a precision and a scale, each a byte and so limited to 0 through 255.
 */
using System;

namespace Telrovik.DataModels.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class DecimalPrecisionAttribute : Attribute
    {
        public DecimalPrecisionAttribute(byte precision, byte scale)
        {
            Precision = precision;
            Scale = scale;
        }

        public byte Precision { get; }

        public byte Scale { get; }
    }
}
