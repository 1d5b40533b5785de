/*
 * Requires a Kostenart for Umlage, held as a non-nullable UmlagenkostenartId and its reference.
 */
using Telrovik.DataModels.Business;

namespace Telrovik.DataModels.Controlling.Umlage
{
    public interface IHasUmlagekostenart
    {
        int UmlagenkostenartId { get; set; }
        Kostenart Umlagenkostenart { get; set; }
    }
}
