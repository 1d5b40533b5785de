/*
 * A named service type with a Preis and an Order value; Auftragsart holds a collection of these.
 */
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Interfaces;

using System.ComponentModel.DataAnnotations;

namespace Telrovik.DataModels.Controlling.IBL {
    public class Leistungsart : Minimal {
        public int Order { get; set; }
        [Required]
        public string Name { get; set; }
        public decimal Preis { get; set; }
    }
}
