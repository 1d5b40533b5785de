/*
 * Optional link to a target Prüfung through a nullable TargetId and a reference.
 */
namespace Telrovik.DataModels.Rechnung
{
    public interface IHasTarget
    {
        Prüfung Target { get; set; }
        int? TargetId { get; set; }
    }
}
