/*
 * A byte-sized flag set of Prüfung results.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Telrovik.DataModels.Rechnung
{
    [Flags]
    public enum PrüfungsergebnisResult : byte
    {
        Falsch = 1,
        Richtig = 2,
        Aufhebung = 4,
        /// <summary>
        /// 12 equals 8 | 4, so Neustart also contains the Aufhebung bit.
        /// </summary>
        Neustart = 12
    }
}
