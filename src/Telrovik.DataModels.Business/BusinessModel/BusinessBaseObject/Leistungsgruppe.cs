using Telrovik.DataModels.Base;

namespace Telrovik.DataModels.Business
{
    /// <summary>
    /// Eine Gruppe von Leistungen, der Kostenträger zugeordnet werden (<see cref="Kostenträger.Leistungsgruppen"/>).
    /// </summary>
    public class Leistungsgruppe : Minimal
    {
    }
}
