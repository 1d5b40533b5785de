using System.ComponentModel.DataAnnotations;

namespace Telrovik.DataModels.Controlling.Finanzcontrolling
{
    /// <summary>
    /// enum für Behandlung negativer Buchungen
    /// </summary>
    public enum NBFinanz
    {
        /// <summary>
        /// Values are implicit (0, 1, 2), so inserting or reordering members changes each one's
        /// number.
        /// </summary>
        Berücksichtigen,
        Ausschließen,
        Umkehren
    }
}
