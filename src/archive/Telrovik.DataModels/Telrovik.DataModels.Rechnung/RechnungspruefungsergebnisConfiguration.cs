/*
 * Maps each Rechnungsprüfungsergebnis to one required Rechnung, exposed as Rechnung.Ergebnisse
 * through RechnungId, and to one required Rechnungsprüfung without navigation back.
 */
using Telrovik.Utils;
using System.Data.Entity.ModelConfiguration;
using Telrovik.DataModels.Rechnung;

namespace Telrovik.DataModels.Rechnung
{
    class RechnungsprüfungsergebnisConfiguration : EntityTypeConfiguration<Rechnungsprüfungsergebnis>
    {
        public RechnungsprüfungsergebnisConfiguration()
        {
            #region " Rechnungsprüfungsergebnis:Rechnung - Muss vorhanden sein."
            this.HasRequired(e => e.Rechnung)
                .WithMany(e => e.Ergebnisse)
                .HasForeignKey(e => e.RechnungId);
            #endregion

            #region " Rechnungsprüfungsergebnis:Rechnungsprüfung - Muss vorhanden sein."
            // With cascade delete off, deleting a Rechnungsprüfung that still has results is
            // rejected by the database rather than removing those results.
            this.HasRequired(e => e.Rechnungsprüfung)
                .WithMany()
                .WillCascadeOnDelete(false);
            #endregion
        }
    }
}
