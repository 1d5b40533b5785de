/*
 * IBuchung is the minimal contract of Id, Text and Betrag. IArtikelbuchung, which Artikelbuchung
 * implements, adds Menge, Einzelpreis, an Artikel and links to Kostenträger, Kostenstelle and
 * Kostenart.
 */
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Controlling.Common;

namespace Telrovik.DataModels.Controlling.Finanzcontrolling
{
    public interface IBuchung
    {
        int Id { get; set; }

        string Text { get; set; }

        decimal Betrag { get; set; }

    }

    public interface IArtikelbuchung
    {
        int Menge { get; set; }
        decimal Einzelpreis { get; set; }

        Artikel Artikel { get; set; }
        int ArtikelId { get; set; }

        Kostenträger Kostenträger { get; set; }
        /// <summary>
        /// Only the Kostenträger id is nullable; Kostenstelle and Kostenart are mandatory.
        /// </summary>
        int? KostenträgerId { get; set; }
        Kostenstelle Kostenstelle { get; set; }
        int KostenstelleId { get; set; }
        Kostenart Kostenart { get; set; }
        int KostenartId { get; set; }
    }
}
