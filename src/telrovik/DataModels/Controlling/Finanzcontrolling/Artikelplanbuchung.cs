/*
 * Records a planned article booking whose amount follows from quantity and unit price. Its mapping
 * makes the article required and keeps the article's deletion from cascading to bookings.
 */
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration;

namespace Telrovik.DataModels.Controlling.Finanzcontrolling
{

  public class Artikelplanbuchung : Planbuchung, IArtikelbuchung
  {
    public int Menge { get; set; }

    public decimal Einzelpreis { get; set; }

    /// <summary>
    /// Derived value, for example Menge 3 at Einzelpreis 2.50 gives 7.50; the setter discards
    /// assignments.
    /// </summary>
    public override decimal Betrag { get => Menge * Einzelpreis; set { } }

    public virtual Artikel Artikel { get; set; }

    public int ArtikelId { get; set; }

    public Artikelplanbuchung Storniert { get; set; }
  }

  public class ArtikelplanbuchungConfiguration : EntityTypeConfiguration<Artikelplanbuchung>
  {
    public ArtikelplanbuchungConfiguration()
    {
      HasRequired(e => e.Artikel).WithMany().WillCascadeOnDelete(false);
    }
  }
}
