/*
 * Artikelbuchung is a Buchung for an Artikel, with Menge, Einzelpreis and a required Artikel. The
 * Kostenträger, Kostenstelle and Kostenart members that IArtikelbuchung also asks for come from
 * Buchung.
 */
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Interfaces;
using Telrovik.DataModels.Staff;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Telrovik.DataModels.Base;
using Telrovik.Shared;
using Telrovik.DataModels.Controlling.Common;

namespace Telrovik.DataModels.Controlling.Finanzcontrolling
{
    public class Artikelbuchung : Buchung, IArtikelbuchung
    {
        public int Menge { get; set; }

        /// <summary>
        /// Einzelpreis carries MinValue(0), while Menge has no such attribute.
        /// </summary>
        [MinValue(0)]
        public decimal Einzelpreis { get; set; }

        [ForeignKey(nameof(ArtikelId)), Required]
        public virtual Artikel Artikel { get; set; }
        public int ArtikelId { get; set; }
    }
}
