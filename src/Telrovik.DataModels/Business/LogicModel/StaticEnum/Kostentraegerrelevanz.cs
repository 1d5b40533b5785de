/*
 * Keine, Optional and Erforderlich, stored as 0 to 2; Keine is the default.
 */
namespace Telrovik.DataModels.Business
{
    public enum Kostenträgerrelevanz
    {
        Keine = 0,
        Optional = 1,
        Erforderlich = 2
    }
}
