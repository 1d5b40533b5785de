/*
 * Fazit values of a Kostenträger, stored as these integers; Ohne is 0, the default.
 */
namespace Telrovik.DataModels.Business
{
    public enum KostenträgerConclusion
    {
        Ohne = 0,
        Ausbauen = 1,
        Halten = 2,
        Reduzieren = 3,
        Einstellen = 4
    }
}
