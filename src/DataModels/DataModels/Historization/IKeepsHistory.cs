/*
 * Links an entity to an optional EntityHistory through a nullable id and a reference.
 */
namespace Telrovik.DataModels.Historization
{
    public interface IKeepsHistory
    {
        int? EntityHistoryId { get; set; }
        EntityHistory EntityHistory { get; set; }
    }
}
