/*
 * Allocation from a Projekt onto a single target Kostenstelle using an Umlagenkostenart.
 * Validation checks the source project against the basis, checks Kostenträger relevance, and
 * checks the locks on the target.
 */
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Telrovik.Utils;

using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Telrovik.DataModels.Controlling.Umlage
{
	public class ProjektKStUmlage : Umlage<Projekt>, IHasUmlagekostenart, IValidatableObject
	{
		public int UmlagenkostenartId { get; set; }
		public virtual Kostenart Umlagenkostenart { get; set; }

		public int ZielId { get; set; }
		public virtual Kostenstelle Ziel { get; set; }

		public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
		{
			if (CheckIfProjektInBasis(Quelle, out ValidationResult projektValidation))
				yield return projektValidation;
			// Keine and Optional are passed as the relevance values.
			if (CheckKostenträgerrelevanz(out ValidationResult kostenträgerValidation, Kostenträgerrelevanz.Keine, Kostenträgerrelevanz.Optional))
				yield return kostenträgerValidation;
			// Skipped when Ziel is null or does not implement IHasSperre. Ist bases check
			// Buchungssperre, every other basis type checks Planungssperre, and at most one of the
			// two results is added.
			if((Ziel as IHasSperre) is IHasSperre zielSperre)
			{
				if (this.BasisType == BasisType.Ist && zielSperre.Buchungssperre)
				{
					yield return new ValidationResult(
						"Die Quelle besitzt eine Buchungssperre.",
						new[] { nameof(Ziel) }
					);
				}
				else if (this.BasisType != BasisType.Ist && zielSperre.Planungssperre)
				{
					yield return new ValidationResult(
						"Die Quelle besitzt eine Planungssperre.",
						new[] { nameof(Ziel) }
					);
				}
			}
		}
	}
}
