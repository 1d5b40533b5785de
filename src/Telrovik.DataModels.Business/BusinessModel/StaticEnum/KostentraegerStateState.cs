/*
 * Status values of a Kostenträger; an unset Status reads as Ohne, value 0.
 */
namespace Telrovik.DataModels.Business
{
    public enum KostenträgerStateState
    {
        Ohne = 0,
        NichtEvaluiert = 1,
        VollErfüllt = 2,
        TeilweiseErfüllt = 3,
        NichtErfüllt = 4,
        Überfüllt = 5
    }
}
