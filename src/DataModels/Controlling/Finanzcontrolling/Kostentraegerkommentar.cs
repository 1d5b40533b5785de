using Telrovik.DataModels.Base;
using Telrovik.DataModels.Business;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;


namespace Telrovik.DataModels.Controlling.Finanzcontrolling
{
	/// <summary>
	/// Ein Kommentar in Bezug auf einen Kostenträger <see cref="Kostenstelle"/> und den Basistyp.
	/// </summary>
	public class Kostenträgerkommentar : Minimal
	{
		/// <summary>
		/// The four indexed properties below share this name and form one unique key in the order
		/// BasisType, BasisYear, KostenträgerId, KostenstelleId. So there is at most one comment
		/// per combination, and saving a second one for the same combination fails. Renaming the
		/// constant renames the database index.
		/// </summary>
		private const string uniqueKey = "Uniq_Kostenträgerkommentar_KArt_KSt_Basis";

		/// <summary>
		/// Die ID des Basistyps, also <see cref="BasisTypeId.Beschluss"/> oder <see cref="BasisTypeId.Änderung"/>.
		/// </summary>
		[Index(uniqueKey, 1, IsUnique = true)]
		public BasisType BasisType { get; set; }

		/// <summary>
		/// Das Jahr, welches zum <see cref="BasisType"/> gehört.
		/// </summary>
		[Index(uniqueKey, 2, IsUnique = true)]
		public short BasisYear { get; set; }

		/// <summary>
		/// Der Kommentartext. Er wird im Plankonsolidierung angezeigt.
		/// </summary>
		[Required]
		public string Beschreibung { get; set; }

		/// <summary>
		/// Eine interne Information, die den Benutzer berät, anstatt für den Bearbeiter. Sie wird nicht angezeigt, ist aber in der Konsolidierung sichtbar.
		/// </summary>
		public string Bemerkung { get; set; }

		/// <summary>
		/// Der Kostenträger, der kommentiert wird.
		/// </summary>
		[Index(uniqueKey, 3, IsUnique = true)]
		public int KostenträgerId { get; set; }

		/// <summary>
		/// Den Kommentar kann pro Kostenstelle geben.
		/// </summary>
		[Index(uniqueKey, 4, IsUnique = true)]
		public int KostenstelleId { get; set; }

		/// <summary>
		/// Die Kostenstelle für diesen Kostenträger
		/// </summary>
		public virtual Kostenstelle Kostenstelle { get; set; }
	}
}
