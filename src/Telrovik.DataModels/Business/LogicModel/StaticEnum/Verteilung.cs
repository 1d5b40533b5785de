/*
 * Linear, Individuell and Saisonkurve, stored as 0 to 2.
 */
namespace Telrovik.DataModels.Business
{
    public enum Verteilung
    {
        Linear = 0,
        Individuell = 1,
        Saisonkurve = 2
    }
}
