/*
 * Allocation from a Kostenstelle onto Kostenträger with an Umlagenkostenart, an optional
 * Kostenträgerschlüssel and a set of Kostenarten. It repeats the relevance and lock checks of
 * AbstractKStKStUmlage without deriving from it, then checks the key against the basis.
 */
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Telrovik.Utils;

using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;

namespace Telrovik.DataModels.Controlling.Umlage
{
	public class KStKTrUmlage : Umlage<Kostenstelle>, IHasVerteilungsschlüssel<Kostenträgerschlüssel>, IHasUmlagekostenart, IValidatableObject
	{
		public int UmlagenkostenartId { get; set; }
		public virtual Kostenart Umlagenkostenart { get; set; }

		public virtual Kostenträgerschlüssel Verteilungsschlüssel { get; set; }
		/// <summary>
		/// Nullable to match the optional mapping below, so Verteilungsschlüssel can be null when
		/// it is passed to the basis check.
		/// </summary>
		public int? VerteilungsschlüsselId { get; set; }

		public virtual ICollection<Kostenart> Kostenarten { get; set; }

		public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
		{
			if (CheckKostenträgerrelevanz(out ValidationResult kostenträgerRelevanz))
			{
				yield return kostenträgerRelevanz;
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

	internal class KStKTrUmlageConfiguration : EntityTypeConfiguration<KStKTrUmlage>
	{
		public KStKTrUmlageConfiguration()
		{
			HasMany(u => u.Kostenarten).WithMany();
			// The key is optional and not cascaded, so deleting a key does not remove allocations.
			// Kostenarten gets its own join table.
			HasOptional(u => u.Verteilungsschlüssel).WithMany().WillCascadeOnDelete(false);
		}
	}
}
