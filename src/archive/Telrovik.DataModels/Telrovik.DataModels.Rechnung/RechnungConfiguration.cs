using Telrovik.Utils;
using System.Data.Entity.ModelConfiguration;
using System.Data.Entity.ModelConfiguration.Configuration;
using Telrovik.DataModels.Rechnung;

namespace Telrovik.DataModels.Rechnung
{
    class RechnungConfiguration : EntityTypeConfiguration<Rechnung>
    {
        public RechnungConfiguration()
        {
            #region " Rechnung:Skontogrenze - Muss vorhanden sein."
            this.HasMany<Skontogrenze>(o => o.Skontogrenzen)
                .WithRequired()
                .HasForeignKey<int>(e => e.RechnungId);
            #endregion

            #region " Rechnung:Tag - Beliebige Anzahl."
            this.HasMany<Tag>(o => o.Tags)
                .WithMany();
            #endregion

            #region " Rechnung:Aufteilung - Muss vorhanden sein."
            this.HasMany<Aufteilung>(o => o.Aufteilungen)
                .WithRequired(o => o.Rechnung);
            #endregion

            #region " Rechnung:Prüfung - Gerne aber nicht nötig."
            this.HasMany<Prüfung>(o => o.PastPrüfungen)
                .WithMany();
            #endregion
        }
    }
}
