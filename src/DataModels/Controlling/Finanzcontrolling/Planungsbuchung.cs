using System;
using System.Collections.Generic;
using Telrovik.DataModels.Staff;
using Telrovik.Utils;
using System.ComponentModel.DataAnnotations;


namespace Telrovik.DataModels.Controlling.Finanzcontrolling
{
	public abstract class Planungsbuchung : Buchung, IStornierbar, IBuchung
	{
		protected Planungsbuchung() { }

		/// <summary>
		/// Copies the booking fields into a new T. Storniert and Planstand are not copied, so the
		/// copy is not a reversal and not bound to a Planstand.
		/// </summary>
		public static T CreateFrom<T>(Planungsbuchung planungsbuchung) where T : Planungsbuchung, new()
		{
			var artikelbuchung = planungsbuchung as IArtikelbuchung;
			// Source and target must agree on IArtikelbuchung, otherwise article data would be
			// dropped or left empty. A mismatch in either direction throws InvalidCastException.
			if (artikelbuchung != null)
			{
				if (!AssemblyUtils.Implements<IArtikelbuchung>(typeof(T)))
				{
					throw new InvalidCastException("Der Quelltyp implementiert Artikelbuchung, der Zieltyp jedoch nicht. Eine Kopie ist nicht möglich.");
				}
			}
			else if (AssemblyUtils.Implements<IArtikelbuchung>(typeof(T)))
			{
				throw new InvalidCastException("Der Zieltyp implementiert Artikelbuchung, der Quelltyp jedoch nicht. Eine Kopie ist nicht möglich.");
			}

			var result = new T()
			{
				Beschreibung = planungsbuchung.Beschreibung,
				Betrag = planungsbuchung.Betrag,
				KostenartId = planungsbuchung.KostenartId,
				Kostenart = planungsbuchung.Kostenart,
				KostenstelleId = planungsbuchung.KostenstelleId,
				Kostenstelle = planungsbuchung.Kostenstelle,
				KostenträgerId = planungsbuchung.KostenträgerId,
				Kostenträger = planungsbuchung.Kostenträger,
				NBFinanz = planungsbuchung.NBFinanz,
				Periode = planungsbuchung.Periode,
				Priorität = planungsbuchung.Priorität,
				ProjektId = planungsbuchung.ProjektId,
				Projekt = planungsbuchung.Projekt,
				Quelle = planungsbuchung.Quelle,
				Text = planungsbuchung.Text
			};
			// Both sides implement IArtikelbuchung here, guaranteed by the type check above.
			if (artikelbuchung != null && result is IArtikelbuchung resultArtikelbuchung)
			{
				resultArtikelbuchung.Artikel = artikelbuchung.Artikel;
				resultArtikelbuchung.ArtikelId = artikelbuchung.ArtikelId;
				resultArtikelbuchung.Einzelpreis = artikelbuchung.Einzelpreis;
				resultArtikelbuchung.Menge = artikelbuchung.Menge;
			}
			return result;
		}

		/// <summary>
		/// Validated to the range 1 to 3. New bookings default to 1.
		/// </summary>
		[Range(1, 3)]
		public int Priorität { get; set; } = 1;

		/// <summary>
		/// A set Planstand makes the booking read-only for everyone, admins included.
		/// </summary>
		public int? PlanstandId { get; set; }

		public virtual Planstand Planstand { get; set; }

		/// <inheritdoc/>
		public override IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
		{
			// Reversals skip all checks, including base validation, so a booking on a Kostenstelle
			// or Kostenträger that has since been locked can still be cancelled.
			if (!StorniertId.HasValue && !(this is IStornobuchung stornobuchung && stornobuchung.Storniert != null))
			{
				// Check for restrictions on the supplied entitites
				if (Kostenstelle != null && Kostenstelle.Planungssperre)
				{
					yield return new ValidationResult("Es wurde eine Kostenstelle angegeben, für die der Plan gesperrt ist.", new[] { nameof(Kostenstelle) });
				}

				if (Kostenträger != null && Kostenträger.Planungssperre)
				{
					yield return new ValidationResult("Es wurde ein Kostenträger angegeben, für den der Plan gesperrt ist.", new[] { nameof(Kostenträger) });
				}

				if (this is IArtikelbuchung && Kostenart != null && !Kostenart.Artikelplanung)
				{
					yield return new ValidationResult("Es wurde eine Kostenart angegeben, die nicht über Artikel beplant werden kann.", new[] { nameof(Kostenart) });
				}

				// Traverse into base validation
				foreach (var result in base.Validate(validationContext))
				{
					yield return result;
				}
			}
		}
	}
}
