/*
 * One discount tier of a Rechnung: a day count Tage paired with a fraction SkontoProzent.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Telrovik.DataModels.Attributes;
using Telrovik.DataModels.Base;

namespace Telrovik.DataModels.Rechnung
{
    [Serializable]
    public class Skontogrenze : Minimal
    {
        /// <summary>
        /// Key with Column Order 2 makes RechnungId part of a composite key.
        /// </summary>
        [Key]
        [Column(Order = 2)]
        public int RechnungId { get; set; }

        public byte Tage { get; set; }

        /// <summary>
        /// Stored as a fraction between 0 and 1 with three decimals. The P1 format in ToString
        /// multiplies by 100, so 0.025 shows as 2.5 percent in the current culture.
        /// </summary>
        [Range(0, 1)]
        [DecimalPrecision(18, 3)]
        public decimal SkontoProzent { get; set; }

        public override string ToString()
        {
            return String.Format("{0} Tage {1:P1}", Tage, SkontoProzent);
        }
    }
}
