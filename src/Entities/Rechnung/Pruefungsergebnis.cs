/*
 * Abstract base for audit results, holding outcome, date, auditor and comment; it requires a
 * comment when the outcome is Falsch. An attached event handler runs on save. A Neustart result
 * clears the invoice's list of past audits, while an Aufhebung result removes only the audit that
 * produced it. The handler reads the invoice directly from an invoice-audit result. For a
 * split-audit result, it looks the invoice up in the context by the split's invoice id.
 */
using Telrovik.DataModels.Permission;
using Telrovik.DataModels.Staff;
using System.ComponentModel.DataAnnotations;
using Telrovik.DataModels.Base;
using System;
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration;
using System.Collections.Generic;

namespace Telrovik.DataModels.Rechnung
{
    [EntityEventHandler(typeof(PrüfungsergebnisEventHandler))]
    [RequiredFunction(RequiredFunctionAttribute.AccessType.Read, (uint)AccessPermission.Rechnung)]
    public abstract class Prüfungsergebnis : Minimal, IValidatableObject
    {
        /// <summary>
        /// Speichert das Prüfungsergebnis
        ///   Richtig: die Prüfung ist in Ordnung
        ///   Falsch: die Prüfung ist nicht in Ordnung, die Custodians werden benachrichtigt
        /// </summary>
        public PrüfungsergebnisResult Result { get; set; }

        /// <summary>
        /// Speichert das Datum der Prüfung.
        /// </summary>
        public DateTime Date { get; set; }

        /// <summary>
        /// Speichert den Prüfer, über Navigation zur Personen-Stammdatenklasse
        /// </summary>
        public virtual Person CheckedBy { get; set; }
        public int CheckedById { get; set; }

        /// <summary>
        /// Der Kommentar des prüfers
        /// </summary>
        public string Comment { get; set; }

        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            // IsNullOrEmpty treats null and "" alike, but a comment made only of spaces still
            // passes.
            if (this.Result == PrüfungsergebnisResult.Falsch && string.IsNullOrEmpty(this.Comment))
            {
                yield return new ValidationResult("Wenn das Prüfungsergebnis falsch ist muss ein Kommentar eingegeben werden.", new[] { nameof(Result), nameof(Comment) });
            }
        }
    }

	internal class PrüfungsergebnisConfiguration : EntityTypeConfiguration<Prüfungsergebnis>
	{
		public PrüfungsergebnisConfiguration()
		{
		}
	}

    internal class PrüfungsergebnisEventHandler : IEntityEventHandler
    {
        public void OnDelete(Minimal entity, DbContext context)
        {
        }

        /// <summary>
        /// The entity is cast to Prüfungsergebnis without a check, which relies on the handler
        /// being attached to that type, as the attribute above does. Result values other than
        /// Neustart and Aufhebung leave the invoice unchanged.
        /// </summary>
        public void OnSave(Minimal entity, DbContext context)
        {
            if (((Prüfungsergebnis)entity).Result == PrüfungsergebnisResult.Neustart)
            {
                Rechnung rechnung = GetRechnung(entity, context);
                // The null-conditional skips the clear when no invoice is found, for example for a
                // result that is neither an invoice-audit nor a split-audit result.
                rechnung?.PastPrüfungen.Clear();
            }
            else if (((Prüfungsergebnis)entity).Result == PrüfungsergebnisResult.Aufhebung)
            {
                Rechnung rechnung = GetRechnung(entity, context);
                if (rechnung != null)
                {
                    if (entity is Rechnungsprüfungsergebnis rechnungsprüfungsergebnis)
                    {
                        rechnung.PastPrüfungen.Remove(rechnungsprüfungsergebnis.Rechnungsprüfung);                        
                    }
                    else if (entity is Aufteilungsprüfungsergebnis aufteilungsprüfungsergebnis)
                    {
                        // Remove takes out only this audit's entry, so other past audits stay
                        // recorded.
                        rechnung.PastPrüfungen.Remove(aufteilungsprüfungsergebnis.Aufteilungsprüfung);
                    }
                }
            }
        }
                
        private Rechnung GetRechnung(Minimal entity, DbContext context)
        {
            if (entity is Rechnungsprüfungsergebnis rechnungsprüfungsergebnis)
            {
                return rechnungsprüfungsergebnis.Rechnung;
            }
            else if (entity is Aufteilungsprüfungsergebnis aufteilungsprüfungsergebnis)
            {
                // Find first checks entities the context already tracks before querying the
                // database. It returns null when no invoice has that id.
                return context.Set<Rechnung>().Find(aufteilungsprüfungsergebnis.AufteilungRechnungId);
            }

            return null;
        }
    }
}
