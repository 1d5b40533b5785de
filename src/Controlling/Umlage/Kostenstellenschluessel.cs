/*
 * Distribution key whose values point at Kostenstellen.
 */
using Telrovik.DataModels.Business;
using System.Data.Entity.ModelConfiguration;

namespace Telrovik.DataModels.Controlling.Umlage
{
	public class Kostenstellenschlüssel : Verteilungsschlüssel<Kostenstellenwert, Kostenstelle>
	{ }

	internal class KostenstellenschlüsselConfiguration : EntityTypeConfiguration<Kostenstellenschlüssel>
	{
		public KostenstellenschlüsselConfiguration()
		{
			// Each value must belong to a key, and the value has no navigation back to it.
			HasMany(s => s.Schlüsselwerte).WithRequired();
		}
	}
}
