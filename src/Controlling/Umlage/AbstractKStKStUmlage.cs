/*
 * Base class for allocations sourced from a Kostenstelle that carry an Umlagenkostenart. Its
 * Validate runs the Kostenträger-relevance and source-lock checks and stays virtual so subclasses
 * can add their own checks.
 */
using Telrovik.DataModels.Business;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Telrovik.DataModels.Controlling.Umlage
{
	public abstract class AbstractKStKStUmlage : Umlage<Kostenstelle>, IHasUmlagekostenart, IValidatableObject
	{
		public int UmlagenkostenartId { get; set; }
		public virtual Kostenart Umlagenkostenart { get; set; }

		/// <summary>
		/// The two checks run independently, so zero, one or two results come out.
		/// </summary>
		public virtual IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
		{
			if (CheckKostenträgerrelevanz(out ValidationResult kostenträgerRelevanz))
			{
				yield return kostenträgerRelevanz;
			}
			if (CheckQuelleForSperre(out ValidationResult quelleValidation))
			{
				yield return quelleValidation;
			}
		}
	}
}
