/*
 * Plan snapshot whose unique key is its date plus the forecast flag, so one date can hold one plan
 * snapshot and one forecast snapshot.
 */
using System;
using DelegateDecompiler;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Permission;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.SqlServer;


namespace Telrovik.DataModels.Controlling.Finanzcontrolling
{
	[RequiredFunction(RequiredFunctionAttribute.AccessType.Write, 131588u)]
	public class Planstand : EntityBase
	{
		private const string uniqueKey = "Uniq_Planstand";

		[Required]
		[Index(uniqueKey, 1, IsUnique = true)]
		[DataType(DataType.Date)]
		public DateTime Datum { get; set; }

		public string Name { get; set; }

		/// <summary>
		/// Built from SqlFunctions as day, month and year joined by dots; the month is trimmed
		/// because StringConvert pads its output. The name follows after " - " only when it is
		/// non-empty.
		/// </summary>
		[Computed]
		public string Description => SqlFunctions.DateName("dd", Datum) + "."
					+ SqlFunctions.StringConvert((double)SqlFunctions.DatePart("mm", Datum).Value).Trim() + "."
					+ SqlFunctions.DateName("yy", Datum)
					+ (!string.IsNullOrEmpty(Name) ? " - " + Name : "");

		[Index(uniqueKey, 2, IsUnique = true)]
		public bool IsForecast { get; set; }
	}
}
