using System;

namespace Telrovik.DataModels.Rechnung
{
    // Enumeration für die Aufteilungstypen, es wird nicht als FlagsAttribut bereitgestellt, denn keiner der drei Werte kann mit einem anderen kombiniert werden

    using System.ComponentModel;

    /// <summary>
    /// Byte-backed with implicit values 0 to 2; None is the default, and Description supplies
    /// display text.
    /// </summary>
    public enum AufteilungScope : byte
    {
        [Description("für keine")]
        None,
        [Description("für eine")]
        Single,
        [Description("für alle")]
        All
    }
}
