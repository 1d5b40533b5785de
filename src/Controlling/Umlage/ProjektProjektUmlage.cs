/*
 * Allocation from one Projekt onto a set of other Projekte. Validation checks the source and each
 * target against the basis, and the configuration maps the targets as a many-to-many list.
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
	public class ProjektProjektUmlage : Umlage<Projekt>, IValidatableObject
	{
		public virtual ICollection<Projekt> Projekte { get; set; }

		public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
		{
			if (CheckIfProjektInBasis(Quelle, out ValidationResult quelleValidation))
				yield return quelleValidation;

			// A null collection skips the target checks, and each failing project adds its own
			// result.
			if (Projekte != null)
			{
				foreach (var projekt in Projekte)
					if (CheckIfProjektInBasis(projekt, out ValidationResult projektValidation))
						yield return projektValidation;
			}
		}
	}

	internal class ProjektProjektUmlageConfiguration : EntityTypeConfiguration<ProjektProjektUmlage>
	{
		public ProjektProjektUmlageConfiguration()
		{
			HasMany(u => u.Projekte).WithMany();
		}
	}
}
