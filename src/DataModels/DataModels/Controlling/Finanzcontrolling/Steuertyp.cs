using System.ComponentModel.DataAnnotations;

namespace Telrovik.DataModels.Controlling.Finanzcontrolling
{
    public enum Steuertyp
    {
        None,
        Netto,
        Brutto,
        NettoVSt,
    }
}
