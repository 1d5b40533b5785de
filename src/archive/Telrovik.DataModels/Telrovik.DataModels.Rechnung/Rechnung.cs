/*
 * Entity Framework model of a Rechnung: amounts, payment details, the current and past Prüfungen,
 * Aufteilungen, Skontogrenzen and Tags, plus a binary-serialized archive payload. Class attributes
 * connect it to RechnungEventHandler for saves and to RechnungPermissionHandler for access.
 * Validate checks the date window and Abteilung whenever RejectedAt is null. It checks the
 * Prüfung, amount, currency, Skonto, Tag and rejection rules only once Id is nonzero. The nested
 * InternalPaymentOnlyAttribute makes payment fields required, optional or forbidden, based on
 * whether a Prüfung is set and whether ExternerZahlungsdienstleister is true.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using DelegateDecompiler;
using Telrovik.DataModels.Attributes;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Controlling.Common;
using Telrovik.DataModels.Historization;
using Telrovik.DataModels.Permission;
using Telrovik.DataModels.Rechnung;
using Telrovik.DataModels.Staff;
using Telrovik.Utils;

namespace Telrovik.DataModels.Rechnung
{
	[RequiredFunction(RequiredFunctionAttribute.AccessType.Read, (uint)AccessPermission.Rechnung)]
	[EntityEventHandler(typeof(RechnungEventHandler))]
	[PermissionHandler(typeof(RechnungPermissionHandler))]
	public class Rechnung : EntityBase, IValidatableObject, IHasTags, IKeepsHistory
	{
		[RequiredForWorkflow]
		public int? IdentNr { get; set; }

		[RequiredForWorkflow]
		public string Name { get; set; }

		[Index]
		[MaxLength(100)]
		[RequiredForWorkflow]
		public string Rechnungsnummer { get; set; }

		/// <summary>
		/// Unlike the other identifying fields, Sequenznummer carries a plain Required, so standard
		/// validation rejects null, empty or whitespace-only values at any time.
		/// </summary>
		[Index]
		[MaxLength(40)]
		[Required]
		public string Sequenznummer { get; set; }

		[RequiredForWorkflow]
		public DateTime? Rechnungsdatum { get; set; }

		[DataType(DataType.Date)]
		public DateTime? Buchungsdatum { get; set; }

		[RequiredForWorkflow("Verantwortlicher")]
		public virtual Person Verantwortlicher { get; set; }

		[RequiredForWorkflow("Verantwortlicher")]
		public int? VerantwortlicherId { get; set; }

		public virtual Kostenstelle Abteilung { get; set; }

		public int? AbteilungId { get; set; }

		[RequiredForWorkflow]
		public decimal? Betrag { get; set; }

		[MaxLength(3)]
		[RequiredForWorkflow]
		public string Währung { get; set; }

		/// <summary>
		/// IBAN and BIC share the composite index named by combinedIbanBicIndexName, with IBAN
		/// first. When a Prüfung is set, InternalPaymentOnly(false) makes IBAN required for
		/// internal payment and requires it to be empty when an external provider is used.
		/// </summary>
		[MaxLength(34)]
		[InternalPaymentOnly(false)]
		[Index(combinedIbanBicIndexName, Order = 1)]
		public string IBAN { get; set; }

		/// <summary>
		/// InternalPaymentOnly(true) makes BIC optional for internal payment. It must still be
		/// empty when ExternerZahlungsdienstleister is true and a Prüfung is set.
		/// </summary>
		[MaxLength(11)]
		[InternalPaymentOnly(true)]
		[Index(combinedIbanBicIndexName, Order = 2)]
		public string BIC { get; set; }

		public bool ExternerZahlungsdienstleister { get; set; }

		public virtual Kostenart Konto { get; set; }

		/// <summary>
		/// KontoId follows the same optional rule as BIC. Because it is an int?, any non-null
		/// value, including 0, counts as filled for an external provider.
		/// </summary>
		[InternalPaymentOnly(true)]
		public int? KontoId { get; set; }

		/// <summary>
		/// Zahlungsfrist is required for internal payment while a Prüfung is set, and must be null
		/// for an external provider.
		/// </summary>
		[InternalPaymentOnly(false)]
		public byte? Zahlungsfrist { get; set; }

		[MaxLength(80)]
		public string Buchungstext { get; set; }

		public string Notiz { get; set; }

		public bool AnFiBuÜbermittelt { get; set; }

		public string RückstellungKommentar { get; set; }

		public DateTime? RückstellungDatum { get; set; }

		public virtual Person RückstellungPerson { get; set; }

		public int? RückstellungPersonId { get; set; }

		public DateTime? RückstellungFrist { get; set; }

		[NonTracking]
		public virtual Prüfung Prüfung { get; set; }

		/// <summary>
		/// RechnungEventHandler.OnSave compares this key with its stored original to detect a
		/// replaced Prüfung.
		/// </summary>
		[NonTracking]
		public int? PrüfungId { get; set; }

		/// <summary>
		/// RechnungEventHandler.OnSave appends the previous Prüfung here when a set PrüfungId
		/// changes.
		/// </summary>
		[NonTracking]
		public virtual ICollection<Prüfung> PastPrüfungen { get; set; }

		[NonTracking]
		public virtual ICollection<Rechnungsprüfungsergebnis> Ergebnisse { get; set; }

		public virtual ICollection<Skontogrenze> Skontogrenzen { get; set; }

		public virtual HashSet<Tag> Tags { get; set; }

		[Computed]
		[NotMapped]
		public IEnumerable<Aufteilung> CurrentAufteilungen
		{
			get
			{
				// Hides soft-deleted Aufteilungen. Where is applied directly, so a null
				// Aufteilungen collection makes this getter throw.
				return Aufteilungen.Where(a => !a.IsDeleted);
			}
		}

		[NonTracking(HistoryOnly = true)]
		[RequiredForWorkflow]
		public virtual ICollection<Aufteilung> Aufteilungen { get; set; }

		public DateTime? RejectedAt { get; set; }

		public virtual Person RejectedBy { get; set; }

		public int? RejectedById { get; set; }

		public string RejectedComment { get; set; }

		public int? EntityHistoryId { get; set; }

		public virtual EntityHistory EntityHistory { get; set; }

		public bool IsNetto { get; set; }

		public DateTime? WorkflowStart { get; set; }

		/// <summary>
		/// Round-trips any serializable object through ArchiveDataSerialized. The getter
		/// deserializes a new object on every read, so changes to a returned object are not stored
		/// until it is assigned back. A value whose type is not serializable makes Serialize throw
		/// before the assignment, leaving the stored bytes unchanged.
		/// </summary>
		[NotMapped]
		public object ArchiveData
		{
			get
			{
				return Deserialize(ArchiveDataSerialized);
			}
			set
			{
				if (value != null)
				{
					using (MemoryStream memoryStream = new MemoryStream())
					{
						BinaryFormatter.Serialize(memoryStream, value);
						ArchiveDataSerialized = memoryStream.ToArray();
					}
				}
				else
				{
					ArchiveDataSerialized = null;
				}
			}
		}

		/// <summary>
		/// ThreadStatic gives each thread its own formatter. A ThreadStatic field initializer would
		/// run on only one thread, so the getter below creates the instance lazily instead.
		/// </summary>
		[ThreadStatic]
		private static BinaryFormatter binaryFormatter;

		public static BinaryFormatter BinaryFormatter
		{
			get
			{
				// StoredValueBinder is set as the formatter's SerializationBinder, so it resolves
				// types for every Deserialize call made through this property.
				return binaryFormatter ?? (binaryFormatter = new BinaryFormatter { Binder = new StoredValueBinder() });
			}
		}

		/// <summary>
		/// Mapped byte column that actually holds the ArchiveData payload.
		/// </summary>
		public byte[] ArchiveDataSerialized { get; set; }

		public static object Deserialize(byte[] data)
		{
			// Both null and a zero-length array read back as null, matching the setter, which
			// stores null for a null value.
			if (data == null || data.Length == 0)
			{
				return null;
			}
			using (MemoryStream memoryStream = new MemoryStream())
			{
				// Write leaves the stream position at the end, so the stream is rewound before
				// Deserialize, which reads from the current position.
				memoryStream.Write(data, 0, data.Length);
				memoryStream.Seek(0, SeekOrigin.Begin);
				return BinaryFormatter.Deserialize(memoryStream);
			}
		}

		public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
		{
			// A Rechnung with RejectedAt set skips every rule, so the final rejection rule can
			// only fire through RejectedBy or RejectedComment.
			if (RejectedAt != null)
			{
				yield break;
			}
			if (Rechnungsdatum != null)
			{
				// The allowed window runs from six months before Today to three months after it,
				// and both comparisons are strict. Today has no time part, so a date exactly three
				// months ahead at midnight passes, but the same day at 10:00 fails.
				if (Rechnungsdatum.Value > DateTime.Today.AddMonths(3))
				{
					yield return new ValidationResult("Das Rechnungsdatum darf nicht mehr als drei Monate in der Zukunft liegen.", new string[] { "Rechnungsdatum" });
				}
				else if (Rechnungsdatum.Value < DateTime.Today.AddMonths(-6))
				{
					yield return new ValidationResult("Das Rechnungsdatum darf nicht mehr als sechs Monate in der Vergangenheit liegen.", new string[] { "Rechnungsdatum" });
				}
			}
			if (Buchungsdatum != null)
			{
				if (Buchungsdatum.Value > DateTime.Today.AddMonths(3))
				{
					yield return new ValidationResult("Das Buchungsdatum darf nicht mehr als drei Monate in der Zukunft liegen.", new string[] { "Buchungsdatum" });
				}
				else if (Buchungsdatum.Value < DateTime.Today.AddMonths(-6))
				{
					yield return new ValidationResult("Das Buchungsdatum darf nicht mehr als sechs Monate in der Vergangenheit liegen.", new string[] { "Buchungsdatum" });
				}
			}
			// The key and the navigation are both checked because either may be set on its own.
			// For example, a Verantwortlicher assigned only by VerantwortlicherId still needs an
			// Abteilung or an AbteilungId.
			if ((VerantwortlicherId != null || Verantwortlicher != null) && AbteilungId == null && Abteilung == null)
			{
				yield return new ValidationResult("Wenn ein Verantwortlicher angegeben ist, muss auch die zugehörige Abteilung angegeben sein.", new string[] { "Abteilung" });
			}
			// New entities with Id 0 stop here, so the remaining rules apply only to stored
			// Rechnungen.
			if (Id == 0)
			{
				yield break;
			}
			if (AnFiBuÜbermittelt && PrüfungId != null)
			{
				yield return new ValidationResult("Die Rechnung darf nicht an die Finanzbuchhaltung übermittelt werden, wenn noch eine Prüfung aktiv ist.", new string[] { "AnFiBuÜbermittelt" });
			}
			if (PrüfungId != null && Betrag != null && Aufteilungen != null)
			{
				// Runs only while a Prüfung is set. Soft-deleted Aufteilungen are left out of the
				// sum: Betrag 100 with Aufteilungen of 60 and 40 plus a deleted 30 passes.
				if (Betrag != Aufteilungen.Where(a => !a.IsDeleted).Sum(a => a.Betrag))
				{
					yield return new ValidationResult("Der Betrag muss der Summe der Aufteilungsbeträge entsprechen.", new string[] { "Betrag" });
				}
			}
			if (ExternerZahlungsdienstleister && Skontogrenzen != null && Skontogrenzen.Any())
			{
				yield return new ValidationResult("Wenn die Rechnung von einem externen Zahlungsanbieter verarbeitet wird, dürfen keine Skontogrenzen angegeben werden.", new string[] { "Skontogrenzen" });
			}
			// Only non-deleted Aufteilungen count, and an empty Währung string is treated the same
			// as a missing one.
			if (Aufteilungen != null && Aufteilungen.Any(a => !a.IsDeleted) && string.IsNullOrEmpty(Währung))
			{
				yield return new ValidationResult("Wenn die Rechnung Aufteilungen hat, müssen Sie eine Währung angeben.", new string[] { "Währung" });
			}
			if (Tags != null)
			{
				// Each Tag whose Scope lacks the Rechnung flag yields its own result, and
				// Tag.ToString supplies the name in the message.
				foreach (Tag tag in Tags.Where(t => !t.Scope.HasFlag(RechnungScope.Rechnung)))
				{
					yield return new ValidationResult(string.Format("Der Tag {0} darf nicht für Rechnungen verwendet werden.", tag), new string[] { "Tags" });
				}
			}
			if (AnFiBuÜbermittelt && (RejectedAt != null || RejectedBy != null || !string.IsNullOrEmpty(RejectedComment)))
			{
				// This result names no member, so it is not attached to any single field.
				yield return new ValidationResult("Eine abgewiesene Rechnung kann nicht an die Finanzbuchhaltung übermittelt werden.");
			}
		}

		/// <summary>
		/// Decides by the owning Rechnung, which is why it requires the validation context and
		/// throws ArgumentException for any other instance. Without a PrüfungId every value passes.
		/// With one, internal payment makes the field required unless isOptional is set, and an
		/// external provider requires the field to be empty.
		/// </summary>
		private sealed class InternalPaymentOnlyAttribute : RequiredForWorkflowAttribute
		{
			public InternalPaymentOnlyAttribute(bool isOptional = false)
			{
				this.isOptional = isOptional;
			}

			public override bool RequiresValidationContext
			{
				get
				{
					return true;
				}
			}

			protected override ValidationResult IsValid(object value, ValidationContext validationContext)
			{
				Rechnung rechnung = validationContext.ObjectInstance as Rechnung;
				if (rechnung == null)
				{
					throw new ArgumentException("Es wurde keine Instanz von Rechnung im Validierungskontext übergeben.", "validationContext");
				}
				if (!rechnung.PrüfungId.HasValue)
				{
					return ValidationResult.Success;
				}
				if (!rechnung.ExternerZahlungsdienstleister && !isOptional)
				{
					// Delegating to RequiredAttribute means whitespace-only strings also fail, not
					// just null or empty ones.
					return new RequiredAttribute().GetValidationResult(value, validationContext);
				}
				if (rechnung.ExternerZahlungsdienstleister)
				{
					string text = value as string;
					// A string counts as filled only when non-empty, and any other type counts as
					// filled when non-null.
					if (text != null ? !string.IsNullOrEmpty(text) : value != null)
					{
						return new ValidationResult("Das Feld \"" + (validationContext.DisplayName ?? validationContext.MemberName) + "\" darf nicht ausgefüllt werden, wenn ein externer Zahlungsdienstleister verwendet wird.", null);
					}
				}
				return ValidationResult.Success;
			}

			/// <summary>
			/// Applies the same external and optional rule as IsValid, but without checking
			/// PrüfungId. Only required fields under internal payment reach the base check.
			/// </summary>
			public override bool IsValidWhenInWorkflow(object value, Rechnung rechnung)
			{
				if (rechnung.ExternerZahlungsdienstleister || isOptional)
				{
					if (rechnung.ExternerZahlungsdienstleister)
					{
						return value == null || (value is string text && string.IsNullOrEmpty(text));
					}
					return true;
				}
				return base.IsValidWhenInWorkflow(value, rechnung);
			}

			private readonly bool isOptional;
		}

		/// <summary>
		/// Must stay a constant so both Index attributes can use it. Sharing one name is what puts
		/// IBAN and BIC into a single composite index.
		/// </summary>
		private const string combinedIbanBicIndexName = "IX_CombinedIbanBic";
	}
}
