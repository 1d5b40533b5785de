/*
 * Plus, Minus, PlusMinus and Gleich, stored as 0 to 3.
 */
namespace Telrovik.DataModels.Business
{
    public enum Vorzeichen
    {
        Plus = 0,
        Minus = 1,
        PlusMinus = 2,
        Gleich = 3
    }
}
