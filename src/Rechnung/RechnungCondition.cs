/*
 * Condition on an invoice property path that first checks the path exists on Rechnung, then
 * appends the results of the base condition's validation.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

using Telrovik.DataModels.Base;
using Telrovik.Utils;

namespace Telrovik.DataModels.Rechnung
{
	public class RechnungCondition : PropertyCondition
	{
		public override IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
		{
			// A null Property skips this check and leaves it to the base validation.
			if (Property != null && !PropertyPathValueResolver.IsPropertyPathValid(typeof(Rechnung), Property))
			{
				yield return new ValidationResult(
					"Die angegebene Eigenschaft " + Property + " existiert nicht.",
					new[] { nameof(Property) });
			}

			IEnumerable<ValidationResult> results = base.Validate(validationContext);
			foreach (ValidationResult result in results)
			{
				yield return result;
			}
		}
	}
}
