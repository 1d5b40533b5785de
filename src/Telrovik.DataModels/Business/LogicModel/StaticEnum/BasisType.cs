/*
 * Plan, Forecast and Ist, stored as the integers 0 to 2.
 */
namespace Telrovik.DataModels.Controlling
{
    public enum BasisType
    {
        Plan = 0,
        Forecast = 1,
        Ist = 2,
    }
}
