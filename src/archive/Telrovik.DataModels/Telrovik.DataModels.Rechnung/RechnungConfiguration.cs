/*
 * Fluent Entity Framework mapping for the collections of Rechnung. Skontogrenzen and Aufteilungen
 * depend on a required Rechnung, while Tags and PastPrüfungen are many-to-many links without
 * navigation back to Rechnung.
 */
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
            // WithRequired has no lambda because Skontogrenze has no navigation back. The explicit
            // key RechnungId binds each Skontogrenze to exactly one Rechnung.
            this.HasMany(o => o.Skontogrenzen)
                .WithRequired()
                .HasForeignKey(e => e.RechnungId);
            #endregion

            #region " Rechnung:Tag - Beliebige Anzahl."
            this.HasMany(o => o.Tags)
                .WithMany();
            #endregion

            #region " Rechnung:Aufteilung - Muss vorhanden sein."
            this.HasMany(o => o.Aufteilungen)
                .WithRequired(o => o.Rechnung);
            #endregion

            #region " Rechnung:Prüfung - Gerne aber nicht nötig."
            // Many-to-many allows one Prüfung to appear in the history of several Rechnungen,
            // separately from the single current Prüfung.
            this.HasMany(o => o.PastPrüfungen)
                .WithMany();
            #endregion
        }
    }
}
