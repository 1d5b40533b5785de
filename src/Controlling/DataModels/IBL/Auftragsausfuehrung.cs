/*
 * Records how an Auftrag was carried out, as an Anweisungsart in Ausführungsart with explanatory
 * text. AuftragId is marked both as key, at column order 2, and as foreign key to Auftrag.
 */
using Telrovik.DataModels.Base;

using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Telrovik.DataModels.Controlling.IBL {
    public class Auftragsausführung : Minimal {
        public int AusführungsartId { get; set; }
        public virtual Anweisungsart Ausführungsart { get; set; }
        public string Erläuterung { get; set; }

        [Key]
        [ForeignKey("Auftrag")]
        [Column(Order = 2)]
        public int AuftragId { get; set; }
        public virtual Auftrag Auftrag { get; set; }
    }
}
