/*
 * Holds the controlling settings that are read through SettingsProvider<Settings>.Default. They
 * include the system date that decides which years are plannable, work-time figures, import state
 * and the Personalkapazitäten basis options.
 */
using Telrovik.DataModels.Staff;
using Telrovik.Utils.Settings;

using System;

namespace Telrovik.DataModels.Controlling
{
	[Serializable]
	public class Settings : SettingsProvider<Settings>
	{
		public byte? PersonalkapazitätenBasisQuartal { get; set; }
		/// <summary>
		/// Defaults to actual (Ist) figures for the year that is current when the settings object
		/// is created.
		/// </summary>
		public (BasisType BasisType, short Year) PersonalkapazitätenBasis { get; set; } = (BasisType.Ist, (short)DateTime.Now.Year);
		/// <summary>
		/// Defaults to the moment of construction, and later reads return that stored value, not
		/// the current time.
		/// </summary>
		public DateTime SystemDate { get; set; } = DateTime.Now;
		public decimal WorkDaysPerYear { get; set; } = 220;
		public decimal WorkHoursPerDay { get; set; } = 8;
		public string ImportType { get; set; }
		public DateTime LastImportDate { get; set; }
		public bool AllowImportbuchungFullEdit { get; set; } = false;
		public (string Name, Sex? Gender) Hauptgeschäftsführer { get; set; }
		public (string Name, Sex? Gender) Präsident { get; set; }
		public int DefaultBuchungPriorität { get; set; } = 1;
		public bool PersonalkapazitätenIstQuartal { get; set; }
		public bool PersonalkapazitätenKStKTrProj { get; set; }
		public (int? jahresergebnisMutterKostenartId, int? jahresergebnisTochterKostenartId) Jahresergebnis { get; set; }
		public int? AnfangsbestandKostenstelleId { get; set; }
	}
}
