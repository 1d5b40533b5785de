/*
 * Distribution key whose values point at Kostenträger.
 */
using Telrovik.DataModels.Business;
using System.Data.Entity.ModelConfiguration;

namespace Telrovik.DataModels.Controlling.Umlage
{
	public class Kostenträgerschlüssel : Verteilungsschlüssel<Kostenträgerwert, Kostenträger>
	{ }

	internal class KostenträgerschlüsselConfiguration : EntityTypeConfiguration<Kostenträgerschlüssel>
	{
		public KostenträgerschlüsselConfiguration()
		{
			// Each value must belong to a key, and the value has no navigation back to it.
			HasMany(s => s.Schlüsselwerte).WithRequired();
		}
	}
}
