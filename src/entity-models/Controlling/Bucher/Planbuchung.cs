/*
 * Planned booking whose reversal link is typed as Planbuchung. Through IStornobuchung, it only
 * accepts another Planbuchung.
 */
using Telrovik.DataModels.Controlling.IBL;
using Telrovik.DataModels.Permission;

namespace Telrovik.DataModels.Controlling.Finanzcontrolling
{
    [PermissionHandler(typeof(PlanbuchungPermissionHandler))]
    public class Planbuchung : Planungsbuchung, IStornobuchung
    {
        public virtual Planbuchung Storniert { get; set; }
        Buchung IStornobuchung.Storniert { get => Storniert; set => Storniert = (Planbuchung)value; }
    }
}
