/*
 * Optional link to a source Prüfung through a nullable SourceId and a reference.
 */
namespace Telrovik.DataModels.Rechnung
{
    public interface IHasSource
    {
        Prüfung Source { get; set; }
        int? SourceId { get; set; }
    }
}
