/*
 * Makes Target required for every Startbeziehung, with no back navigation and no cascade, so
 * deleting a referenced target fails while links remain.
 */
using System.Data.Entity.ModelConfiguration;
using System.Data.Entity.ModelConfiguration.Configuration;
using Telrovik.DataModels.Rechnung;

namespace Telrovik.DataModels.Rechnung
{
    class StartbeziehungConfiguration : EntityTypeConfiguration<Startbeziehung>
    {
        public StartbeziehungConfiguration()
        {
            this.HasRequired(e => e.Target)
                .WithMany()
                .WillCascadeOnDelete(false);
        }
    }
}
