using Telrovik.DataModels.Base;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Telrovik.DataModels.Staff
{

	public class Personalkategorie : Minimal
	{

		/// <summary>
		/// Unique across categories; the length limit is needed because an index cannot cover an
		/// unlimited-length string column.
		/// </summary>
		[Index(IsUnique = true)]
		[MaxLength(100)]
		public string Name { get; set; }

		/// <summary>
		/// Nachrangige Einordnung der Kategorie relativ zu anderen Kategorien
		/// </summary>
		public int Sortierung { get; set; }

		/// <summary>
		/// Verteilung als Anteil von anderen Kategorien
		/// </summary>
		public decimal Verteilung { get; set; }
	}

}
