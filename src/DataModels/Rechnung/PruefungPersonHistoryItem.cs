/*
 * Entity row that records a person linked to a Prüfung, with a date and time and a removal flag.
 * It is exported through MEF as a Base.Minimal part.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.Composition;
using Telrovik.DataModels.Staff;

namespace Telrovik.DataModels.Rechnung
{
	[Export(typeof(Base.Minimal))]
	public class PrüfungPersonHistoryItem : Base.Minimal
	{
		public virtual Person Person { get; set; }

		/// <summary>
		/// The composite key of PersonId then PrüfungId allows only one row per person and Prüfung.
		/// </summary>
		[Key]
		[ForeignKey(nameof(Person))]
		[Column(Order = 2)]
		public int PersonId { get; set; }

		public virtual Prüfung Prüfung { get; set; }

		[Key]
		[ForeignKey(nameof(Prüfung))]
		[Column(Order = 3)]
		public int PrüfungId { get; set; }

		// Datum mit Uhrzeit
		public DateTime Date { get; set; }

		public bool IsRemoved { get; set; }
	}
}
