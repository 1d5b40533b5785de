/*
 * Aktiv, Inaktiv and Bankkonto, stored as 0 to 2; Aktiv is the default.
 */
namespace Telrovik.DataModels.Business
{
    public enum RechnungType
    {
        Aktiv = 0,
        Inaktiv = 1,
        Bankkonto =2
    }
}
