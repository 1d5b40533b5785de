/*
 * Names the functions the data model checks. Each value is a byte path: Plan 0x020201 shifts to
 * 0x0202, which is Finanzcontrolling, then to 0x02. So Finanzcontrolling is an ancestor for
 * Function.IsA, and a right on it covers Plan through SatisfiedBy.
 */
namespace Telrovik.Shared
{
    /// <summary>
    /// Die Funktionen (Rollen), die das Datenmodell prüft.
    /// </summary>
    public static class Functions
    {
        /// <summary>
        /// One-byte values have no ancestor, since shifting 0x01 right by 8 gives 0 at once.
        /// </summary>
        public static readonly Function Administration = new Function(0x01);
        public static readonly Function StammdatenBearbeiten = new Function(0x03);
        public static readonly Function Personalverwaltung = new Function(0x0C);

        public static class ControllingFunctions
        {
            public static readonly Function ZentralePlanung = new Function(0x0201);
            public static readonly Function Finanzcontrolling = new Function(0x0202);
            public static readonly Function Kapazitäten = new Function(0x0205);

            public static class FinanzcontrollingFunctions
            {
                public static readonly Function Plan = new Function(0x020201);
                public static readonly Function Forecast = new Function(0x020202);
                public static readonly Function Ist = new Function(0x020205);
                public static readonly Function MittelfristigePläne = new Function(0x020206);
                public static readonly Function Plankommentare = new Function(0x020207);
            }
        }

        public static class RechnungseingangFunctions
        {
            public static class AlleRechnungenAnzeigenFunctions
            {
                public static class RechnungenStartenFunctions
                {
                    /// <summary>
                    /// Its ancestors by IsA are 0x0D0101, 0x0D01 and 0x0D, the last equal to
                    /// AccessPermission.Rechnung.
                    /// </summary>
                    public static readonly Function AlleRechnungenBearbeiten = new Function(0x0D010101);
                }
            }
        }
    }
}
