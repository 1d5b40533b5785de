/*
 * Exposes a settable Buchung reference named Storniert, with no matching id property.
 */
namespace Telrovik.DataModels.Controlling.Finanzcontrolling
{
    public interface IStornobuchung
    {
        Buchung Storniert { get; set; }
    }
}
