/*
 * Maps a workflow relation that links a required source audit to a required target audit.
 */
using System.Data.Entity.ModelConfiguration;

namespace Telrovik.DataModels.Rechnung
{
    public class Prüfungsbeziehung : PrüfungsbeziehungBase, IHasSource, IHasTarget
    {        
    }

    internal class PrüfungsbeziehungConfiguration : EntityTypeConfiguration<Prüfungsbeziehung>
    {
        public PrüfungsbeziehungConfiguration()
        {
            // Cascade delete is off for both ends, so deleting an audit does not remove the
            // relations that point to it.
            this.HasRequired(e => e.Source)
                .WithMany()
                .WillCascadeOnDelete(false);

            this.HasRequired(e => e.Target)
                .WithMany()
                .WillCascadeOnDelete(false);
        }
    }
}
