/*
 * Allocation between Kostenträger that either uses a Kostenträgerschlüssel or lists the target
 * Kostenträger directly, but not both. Validation enforces that choice, keeps the source out of a
 * direct target list, and then runs the lock and basis checks.
 */
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Telrovik.Utils;

using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;
using System.Linq;

namespace Telrovik.DataModels.Controlling.Umlage
{
	public class KTrKTrUmlage : Umlage<Kostenträger>, IHasVerteilungsschlüssel<Kostenträgerschlüssel>, IHasVerteilungsschlüssel, IValidatableObject
	{
		public virtual Kostenträgerschlüssel Verteilungsschlüssel { get; set; }
		public int? VerteilungsschlüsselId { get; set; }
		public virtual ICollection<Kostenträger> Kostenträger { get; set; }

		/// <summary>
		/// Example: a key together with two listed Kostenträger gives the first error. No key with
		/// a list that contains the source gives the second error; the source id is taken from the
		/// loaded Quelle if present, otherwise from QuelleId. A key with an empty list passes. The
		/// lock and basis checks run in every case.
		/// </summary>
		public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
		{
			if (Verteilungsschlüssel != null && Kostenträger?.Any() == true)
			{
				yield return new ValidationResult(
					"Wenn ein Verteilungsschlüssel angegeben wird, muss die Einschränkung auf Kostenträger über den Verteilungsschlüssel erfolgen.",
					new[] { nameof(Verteilungsschlüssel), nameof(Kostenträger) });
			}
			else if (Verteilungsschlüssel == null && Kostenträger != null &&
				Kostenträger.Any(k => k.Id == (Quelle?.Id ?? QuelleId)))
			{
				yield return new ValidationResult(
					"In den Kostenträgern, auf die verteilt werden soll, wurde die Quelle der Umlage angegeben.",
					new[] { nameof(Quelle), nameof(Kostenträger) });
			}
			if (CheckQuelleForSperre(out ValidationResult quelleValidation))
			{
				yield return quelleValidation;
			}
			if (CheckIfVerteilungsschlüsselInBasis(Verteilungsschlüssel, out ValidationResult basisCheck))
			{
				yield return basisCheck;
			}
		}
	}

	internal class KTrKTrUmlageConfiguration : EntityTypeConfiguration<KTrKTrUmlage>
	{
		public KTrKTrUmlageConfiguration()
		{
			HasMany(e => e.Kostenträger).WithMany();
			HasOptional(e => e.Verteilungsschlüssel).WithMany().WillCascadeOnDelete(false);
		}
	}
}
