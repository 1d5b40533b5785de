/*
 * Models a salary allocation from a Kostenstelle with separate administrative and productive
 * Kostenarten, plus lists of Kostenstellen, Kostenträger and Projekte to leave out. Validation
 * checks both Kostenarten and the lock on the source. The configuration class maps the three
 * exclusion lists.
 */
using Telrovik.DataModels.Business;
using Telrovik.Utils;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity.ModelConfiguration;

namespace Telrovik.DataModels.Controlling.Umlage
{
	public class Gehaltsumlage : Umlage<Kostenstelle>, IValidatableObject
	{
		public virtual Kostenart AdministrativeKostenart { get; set; }
		public virtual Kostenart ProduktiveKostenart { get; set; }
		public virtual ICollection<Kostenstelle> AusgeschlosseneKostenstellen { get; set; }
		public virtual ICollection<Kostenträger> AusgeschlosseneKostenträger { get; set; }
		public virtual ICollection<Projekt> AusgeschlosseneProjekte { get; set; }

		/// <summary>
		/// Each Kostenart is checked with Keine and Optional passed as the relevance values. Every
		/// failing check adds its own result, so up to three results come back.
		/// </summary>
		public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
		{
			if (CheckKostenträgerrelevanz(AdministrativeKostenart, nameof(AdministrativeKostenart), out ValidationResult administrativeKostenartValidation,
					Kostenträgerrelevanz.Keine, Kostenträgerrelevanz.Optional))
			{
				yield return administrativeKostenartValidation;
			}

			if (CheckKostenträgerrelevanz(ProduktiveKostenart, nameof(ProduktiveKostenart), out ValidationResult produktiveKostenartValidation,
					Kostenträgerrelevanz.Keine, Kostenträgerrelevanz.Optional))
			{
				yield return produktiveKostenartValidation;
			}

			if (CheckQuelleForSperre(out ValidationResult quelleValidation))
			{
				yield return quelleValidation;
			}
		}
	}

	internal class GehaltsumlageConfiguration : EntityTypeConfiguration<Gehaltsumlage>
	{
		public GehaltsumlageConfiguration()
		{
			// WithMany() without an argument gives a one-directional many-to-many relationship,
			// which EF maps through a separate join table for each list.
			HasMany(u => u.AusgeschlosseneKostenstellen).WithMany();
			HasMany(u => u.AusgeschlosseneKostenträger).WithMany();
			HasMany(u => u.AusgeschlosseneProjekte).WithMany();
		}
	}
}
