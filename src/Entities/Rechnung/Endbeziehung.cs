/*
 * Maps a workflow relation with a required source audit. It does not implement IHasTarget, so the
 * base validation requires its target to stay empty.
 */
using System.Data.Entity.ModelConfiguration;

namespace Telrovik.DataModels.Rechnung
{
    public class Endbeziehung : PrüfungsbeziehungBase, IHasSource
    {        
    }

    internal class EndbeziehungConfiguration : EntityTypeConfiguration<Endbeziehung>
    {
        public EndbeziehungConfiguration()
        {
            HasRequired(e => e.Source)
                .WithMany();
        }
    }
}
