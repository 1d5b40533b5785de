/*
 * Four values numbered implicitly zero to three, so NichtSteuerbar is the default.
 */
using System.ComponentModel.DataAnnotations;

namespace Telrovik.DataModels.Controlling.Finanzcontrolling
{
    public enum Steuertyp
    {
        NichtSteuerbar,
        Netto,
        Brutto,
        NettoVSt,
    }
}
