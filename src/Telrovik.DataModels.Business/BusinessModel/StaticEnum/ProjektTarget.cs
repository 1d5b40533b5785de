/*
 * Ziel values of a Projekt; the names overlap KostenträgerConclusion but the numbers differ, so
 * casting one to the other changes the meaning.
 */
namespace Telrovik.DataModels.Business
{
    public enum ProjektTarget
    {
        Ohne = 0,
        NichtEvaluiert = 1,
        Einstellen = 2,
        Reduzieren = 3,
        Ausbauen = 4,
        Halten = 5
    }
}
