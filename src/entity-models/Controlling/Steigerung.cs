/*
 * Entity holding a decimal value and a label for one Kostenart and one Wirtschaftsjahr. Write
 * access requires the function given in RequiredFunction, and row access is handled by
 * SteigerungPermissionHandler. Validation only rejects a Kostenart that is marked deleted.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;
using Telrovik.DataModels.Attachment;
using Telrovik.DataModels.Attributes;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Controlling.Common;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Telrovik.DataModels.Permission;
using Telrovik.DataModels.Staff;

namespace Telrovik.DataModels.Controlling.Finanzcontrolling
{
    [RequiredFunction(RequiredFunctionAttribute.AccessType.Write, 131587u)]
    [PermissionHandler(typeof(SteigerungPermissionHandler))]
    public class Steigerung : EntityBase, IHasKostenart, IValidatableObject
    {
        public int KostenartId { get; set; }
        public Kostenart Kostenart { get; set; }
        /// <summary>
        /// The int is non-nullable, so [Required] always passes; 0 is accepted.
        /// </summary>
        [Required]
        public int Wirtschaftsjahr { get; set; }
        /// <summary>
        /// Stored with 18 digits in total, 4 of them after the decimal point.
        /// </summary>
        [DecimalPrecision(18, 4)]
        [Required]
        public decimal Wert { get; set; }
        public string Bezeichnung { get; set; }

        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            // A Kostenart that is null or not loaded passes this check.
            if (Kostenart != null && Kostenart.DeletedAt.HasValue)
                yield return new ValidationResult($"Die Kostenart ist gelöscht.", new[] { "Kostenart" });
        }
    }
}
