using System;
using System.ComponentModel.DataAnnotations;

namespace Telrovik.DataModels.Rechnung
{
	// Enumeration für den Bezug auf Rechnung oder Aufteilung; ermöglicht Abfragen auf eine an sich unzusammenhängende Entity

	[Flags]
	public enum RechnungScope : byte
	{
		/// <summary>
		/// As flags, 3 means both Rechnung and Aufteilung; 0 has no named member.
		/// </summary>
		Rechnung = 1,
		Aufteilung = 2
	}
}
