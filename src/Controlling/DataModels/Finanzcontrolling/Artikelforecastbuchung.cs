/*
 * Models a forecast booking for an Artikel, holding a quantity, a unit price and an optional
 * reference to another booking of the same type as Storniert. Its configuration makes the Artikel
 * mandatory.
 */
using System.Data.Entity.ModelConfiguration;

namespace Telrovik.DataModels.Controlling.Finanzcontrolling {
    /// <summary>
    /// Betrag is always computed as Menge * Einzelpreis, and its setter discards any assigned
    /// value; for example, 3 units at 12.50 give 37.50.
    /// </summary>
    public class Artikelforecastbuchung : Forecastbuchung, IArtikelbuchung {
        /// <summary>
        /// Die verbuchte Menge.
        /// </summary>
        public int Menge { get; set; }
        /// <summary>
        /// Der verbuchte Einzelpreis.
        /// </summary>
        public decimal Einzelpreis { get; set; }

        public virtual Artikel Artikel { get; set; }
        public int ArtikelId { get; set; }

        public Artikelforecastbuchung Storniert { get; set; }

        /// <inheritdoc />
        public override decimal Betrag { get => Menge * Einzelpreis; set { } }
    }

    public class ArtikelforecastbuchungConfiguration : EntityTypeConfiguration<Artikelforecastbuchung> {
        public ArtikelforecastbuchungConfiguration() {
            // Switches off cascading delete, so deleting an Artikel is not cascaded to its
            // forecast bookings.
            HasRequired(e => e.Artikel).WithMany().WillCascadeOnDelete(false);
        }
    }
}
