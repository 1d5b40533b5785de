/*
 * Adds to IBuchung an optional Planstand, held as a nullable id and a reference.
 */
namespace Telrovik.DataModels.Controlling.Finanzcontrolling
{
    public interface IStornierbar : IBuchung
    {
        int? PlanstandId { get; set; }
        Planstand Planstand { get; set; }
    }
}
