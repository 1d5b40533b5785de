/*
 * A PropertyCondition over Aufteilung that carries an AufteilungScope. Its validation first
 * rejects a Property path that PropertyPathValueResolver does not accept for the Aufteilung type,
 * then passes on every result of the base validation.
 */
using Telrovik.Utils;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Telrovik.DataModels.Rechnung
{
    public class AufteilungCondition : PropertyCondition
    {
        public AufteilungScope Scope { get; set; }

        public override IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            // A null Property skips this check and goes straight to the base checks.
            if (Property != null &&
                !PropertyPathValueResolver.IsPropertyPathValid(typeof(Aufteilung), Property))
            {
                yield return new ValidationResult("Die angegebene Eigenschaft " + Property + " existiert nicht.",
                    new string[] { nameof(Property) });
            }

            var baseValidate = base.Validate(validationContext);

            foreach (var result in baseValidate)
            {
                yield return result;
            }
        }
    }
}
