/*
 * Tax key entity with a name, a unique number from 0 to 999, a rate as a fraction and a type.
 * Validation requires a rate of 0 for non-taxable keys, and ToString shows the rate only for other
 * types.
 */
using Telrovik.DataModels.Base;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Telrovik.DataModels.Controlling.Finanzcontrolling
{
    public class Steuerschlüssel : Minimal, IValidatableObject
    {
        [Required]
        public string Name { get; set; }
        [Required]
        [Index(IsUnique = true)]
        [Range(0, 999)]
        public int Schlüssel { get; set; }
        [Required]
        [Range(0, 1)]
        public decimal Steuersatz { get; set; }
        public Steuertyp Typ { get; set; }
        public bool IsDeleted { get; set; }

        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            if (Typ == Steuertyp.NichtSteuerbar && Steuersatz != decimal.Zero)
                yield return new ValidationResult("Der Steuersatz eines nicht steuerbaren Steuerschlüssels muss 0 sein.", new[] { nameof(Typ), nameof(Steuersatz) });
        }

        public override string ToString()
        {
            // Example: Steuersatz 0.19, Name "X" and Schlüssel 3 give "19 % X (3)", with the
            // percent layout set by the current culture. Non-taxable keys return only the name.
            if (Typ != Steuertyp.NichtSteuerbar)
                return $"{Steuersatz:P0} {Name} ({Schlüssel})";

            return Name;
        }
    }
}
