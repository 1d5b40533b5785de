using System.ComponentModel.Composition;
using System.Data.Entity.Migrations.Model;
using Telrovik.DataModels.Base;

namespace Telrovik.DataModels.Rechnung
{
    /// <summary>
    /// Exported under the Minimal contract. Both foreign keys are non-nullable, so every result
    /// needs an invoice and a Rechnungsprüfung.
    /// </summary>
    [Export(typeof(Minimal))]
    public class Rechnungsprüfungsergebnis : Prüfungsergebnis
    {
        /// <summary>
        /// Rechnung, auf die sich das Ergebnis bezieht.
        /// </summary>
        public virtual Rechnung Rechnung { get; set; }

        /// <summary>
        /// ID der referenzierten Rechnung.
        /// </summary>
        public int RechnungId { get; set; }

        /// <summary>
        /// Die zugehörige Rechnungsprüfung.
        /// </summary>
        public virtual Rechnungsprüfung Rechnungsprüfung { get; set; }

        /// <summary>
        /// ID der Rechnungsprüfung.
        /// </summary>
        public int RechnungsprüfungId { get; set; }
    }
}
