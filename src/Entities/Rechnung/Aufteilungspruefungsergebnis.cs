/*
 * Records one auditor's result for an invoice split and maps it to that split through a two-part
 * foreign key.
 */
using Telrovik.DataModels.Base;
using System.ComponentModel.Composition;
using System.Data.Entity.ModelConfiguration;

namespace Telrovik.DataModels.Rechnung
{
    [Export(typeof(Minimal))]
    public class Aufteilungsprüfungsergebnis : Prüfungsergebnis
    {
        public virtual Aufteilung Aufteilung { get; set; }
        /// <summary>
        /// AufteilungId and AufteilungRechnungId together identify the referenced split and are
        /// paired in that order in the configuration below.
        /// </summary>
        public int AufteilungId { get; set; }
        public int AufteilungRechnungId { get; set; }
        public virtual Aufteilungsprüfung Aufteilungsprüfung { get; set; }
        public int AufteilungsprüfungId { get; set; }
    }

    internal class AufteilungsprüfungsergebnisConfiguration : EntityTypeConfiguration<Aufteilungsprüfungsergebnis>
	{
		public AufteilungsprüfungsergebnisConfiguration()
		{
            // Deleting a split does not cascade-delete the results that point to it.
            HasRequired(e => e.Aufteilung)
                .WithMany(e => e.Ergebnisse)
                .HasForeignKey(e => new { e.AufteilungId, e.AufteilungRechnungId })
                .WillCascadeOnDelete(false);
		}
	}
}
