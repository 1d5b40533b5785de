/*
 * A validation attribute that rejects a property value below a fixed minimum, comparing both as
 * double.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Globalization;

namespace Telrovik.Shared
{
    /// <summary>
    /// Der Wert darf nicht kleiner als das Minimum sein.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class MinValueAttribute : ValidationAttribute
    {
        private readonly double minimum;

        /// <summary>
        /// The minimum is written into the message once, in the current culture; {0} is later
        /// filled with the field name.
        /// </summary>
        public MinValueAttribute(double minimum)
            : base("Das Feld {0} darf nicht kleiner als " + minimum.ToString(CultureInfo.CurrentCulture) + " sein.")
        {
            this.minimum = minimum;
        }

        /// <summary>
        /// Null counts as valid; a value that cannot be converted throws.
        /// </summary>
        public override bool IsValid(object value)
            => value == null || Convert.ToDouble(value, CultureInfo.InvariantCulture) >= minimum;
    }
}
