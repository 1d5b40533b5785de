/*
 * Preisanpassung choices of a Kostenträger; PreisHalten is 0, so it is the default.
 */
namespace Telrovik.DataModels.Business
{
    public enum KostenträgerPriceAdjustment
    {
        PreisHalten = 0,
        PreisErhöhen = 1,
        PreisSenken = 2
    }
}
