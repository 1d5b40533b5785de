using System.ComponentModel.DataAnnotations.Schema;

namespace Telrovik.Shared
{
    /// <summary>
    /// Ein Bruch, als komplexer Typ in der Spalte des besitzenden Objekts gespeichert.
    /// </summary>
    [ComplexType]
    public class Fraction
    {
        public int Numerator { get; set; }

        public int Divisor { get; set; }

        public static implicit operator decimal(Fraction fraction)
            => (decimal)fraction.Numerator / fraction.Divisor;
    }
}
