/*
 * Holds a service line of an Auftrag with Leistungsart, Los, Menge and Preis. AuftragId is both
 * key and foreign key, at column order 2, and the line keeps its own Preis column apart from
 * Leistungsart.Preis.
 */
using Telrovik.DataModels.Base;

using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Telrovik.DataModels.Controlling.IBL {
    public class Auftragsleistung : Minimal {
        public int LeistungsartId { get; set; }
        public virtual Leistungsart Leistungsart { get; set; }

        [Key]
        [ForeignKey("Auftrag")]
        [Column(Order = 2)]
        public int AuftragId { get; set; }
        public virtual Auftrag Auftrag { get; set; }

        public int Los { get; set; }
        public int Menge { get; set; }
        public decimal Preis { get; set; }
    }
}
