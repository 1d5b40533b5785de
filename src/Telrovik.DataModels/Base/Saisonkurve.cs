/*
 * Saisonkurve holds a unique Name and its Verteilungen, plus static helpers that reduce fractions
 * to lowest terms.
 */
using Telrovik.DataModels.Attributes;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Permission;
using Telrovik.Shared;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Telrovik.DataModels.Business
{
    [RequiredFunction(RequiredFunctionAttribute.AccessType.Write, 3u)]
    [DefaultPermission(CanCreate = true, CanWrite = true)]
    public class Saisonkurve : EntityBase
    {

        [Required, MaxLength(50), Index(IsUnique = true)]
        public virtual string Name { get; set; }

        public virtual ICollection<SaisonkurveVerteilung> Verteilungen { get; set; }

        /// <summary>
        /// The loop leaves the greatest common divisor in a: for 6/8, a runs 6, 8, 6, 2 and the
        /// result is (3, 4). A numerator and divisor that are both 0 throw DivideByZeroException.
        /// </summary>
        public static (int, int) ShortenFraction(int numerator, int divisor) {
            // Calculate greatest common divisor using euklidean algorithm
            int a = numerator;
            for (int b = divisor; b != 0; ) {
                int temp = a % b;
                a = b;
                b = temp;
            }

            return (numerator / a, divisor / a);
        }

        /// <summary>
        /// Scales by 10 until the value is whole, so 0.25 becomes 25/100 and then (1, 4); the
        /// bounds keep divisor and value within int, and any leftover digits are rounded.
        /// </summary>
        public static (int, int) ShortenFraction(decimal value) {
            int divisor = 1;
            for (; value % 1 != 0 && divisor <= int.MaxValue / 10 && Math.Abs(value) <= int.MaxValue / 10; value *= 10) {
                divisor *= 10;
            }
            return ShortenFraction((int) Math.Round(value), divisor);
        }
        
    }
}
