using System.Data.Entity.ModelConfiguration;
using System.Data.Entity.ModelConfiguration.Configuration;
using Telrovik.DataModels.Rechnung;

namespace Telrovik.DataModels.Rechnung
{
    class StartbeziehungConfiguration : EntityTypeConfiguration<Startbeziehung>
    {
        public StartbeziehungConfiguration()
        {
            this.HasRequired<Prüfung>(e => e.Target)
                .WithMany()
                .WillCascadeOnDelete(false);
        }
    }
}
