/*
 * Configures Person relations: many-to-many with Group.Persons, optional one-way
 * CreatedBy/ModifiedBy links, and Kapazitäten rows that each require a Person.
 */
using System.Data.Entity.ModelConfiguration;

namespace Telrovik.DataModels.Staff
{
	public class PersonConfigurator : EntityTypeConfiguration<Person>
	{

		public PersonConfigurator()
		{
			HasMany(p => p.Groups).WithMany(g => g.Persons);
			HasOptional(p => p.CreatedBy).WithMany();
			HasOptional(p => p.ModifiedBy).WithMany();
			HasMany(p => p.Kapazitäten).WithRequired(e => e.Person);
		}

	}

}
