/*
 * Actual booking that adds posting and document dates, a journal number, a reference to the
 * booking it reverses, and an optional distribution type and invoice. Its validation rejects
 * Kostenstelle and Kostenträger that are locked for booking, then appends the base Buchung checks.
 */
using Telrovik.DataModels.Attachment;
using Telrovik.DataModels.Controlling.IBL;
using Telrovik.DataModels.Permission;
using Telrovik.DataModels.Rechnung;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Telrovik.DataModels.Controlling.Finanzcontrolling
{
    [PermissionHandler(typeof(IstbuchungPermissionHandler))]
    public class Istbuchung : Buchung, IStornobuchung
    {
        /// <summary>
        /// Values meant for the inherited Quelle property.
        /// </summary>
        public const string IblQuelle = "IBL";
        public const string IblAuftragQuelle = "IBL-Auftragswesen";

        [DataType(DataType.Date)]
        public DateTime Buchungsdatum { get; set; }
        public string Belegnummer { get; set; }
        [DataType(DataType.Date)]
        public DateTime? Belegdatum { get; set; }
        [DataType(DataType.Date)]
        public DateTime? InvoiceDate { get; set; }
        public virtual Istbuchung Storniert { get; set; }
        public long? Journalnummer { get; set; }
        public Guid? JournalnummerGuid { get; set; }
        /// <summary>
        /// The interface setter casts to Istbuchung, so assigning any other Buchung through
        /// IStornobuchung throws InvalidCastException.
        /// </summary>
        Buchung IStornobuchung.Storniert { get => Storniert; set => Storniert = (Istbuchung)value; }

        public int? VerteilungsartId { get; set; }
        public virtual Verteilungsart Verteilungsart { get; set; }
        public int? RechnungId { get; set; }
        public virtual Telrovik.DataModels.Rechnung.Rechnung Rechnung { get; set; }

        /// <summary>
        /// Lock errors are yielded before the base results, so callers see them first.
        /// </summary>
        public override IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            if (Kostenstelle?.Buchungssperre == true)
                yield return new ValidationResult("Es wurde eine Kostenstelle angegeben, die für Buchungen gesperrt ist.", new[] { nameof(Kostenstelle) });

            if (Kostenträger?.Buchungssperre == true)
                yield return new ValidationResult("Es wurde ein Kostenträger angegeben, der für Buchungen gesperrt ist.", new[] { nameof(Kostenträger) });

            foreach (var validationResult in base.Validate(validationContext))
            {
                yield return validationResult;
            }
        }
    }
}
