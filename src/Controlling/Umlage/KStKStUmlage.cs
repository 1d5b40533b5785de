/*
 * Allocation between Kostenstellen driven by a Kostenstellenschlüssel. It adds a basis check on
 * that key to the inherited validation and maps the key as required.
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
	public class KStKStUmlage: AbstractKStKStUmlage, IHasVerteilungsschlüssel<Kostenstellenschlüssel>
	{
		public virtual Kostenstellenschlüssel Verteilungsschlüssel { get; set; }
		public int VerteilungsschlüsselId { get; set; }

		/// <summary>
		/// Base results come first, so the key check is reported after the relevance and lock
		/// checks.
		/// </summary>
		public override IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
		{
			foreach (var result in base.Validate(validationContext))
				yield return result;

			if (CheckIfVerteilungsschlüsselInBasis(Verteilungsschlüssel, out ValidationResult basisCheck))
			{
				yield return basisCheck;
			}
		}
	}

	internal class KStKStUmlageConfiguration : EntityTypeConfiguration<KStKStUmlage>
	{
		public KStKStUmlageConfiguration()
		{
			// Deleting a key that an allocation references is not cascaded to the allocations.
			HasRequired(e => e.Verteilungsschlüssel).WithMany().WillCascadeOnDelete(false);
		}
	}
}
