/*
 * Abstract base for a cost accounting booking: a period, a required Kostenart and Kostenstelle, an
 * optional Kostenträger and Projekt, an amount, text and attachments. Validate checks these
 * references against one another and against the period. Each check yields its own
 * ValidationResult. Subclasses override Validate, add their own checks and then pass on the base
 * results.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Telrovik.DataModels.Attachment;
using Telrovik.DataModels.Attributes;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Controlling.Common;
using Telrovik.DataModels.Permission;

namespace Telrovik.DataModels.Controlling.Finanzcontrolling
{
    [TasksOnRead]
    [NotifyOldValue]
    public abstract class Buchung : EntityBase, IBuchung, IValidatableObject, IHasPeriode, IHasKostenstelle, IHasKostenart, IHasKostenträger, IHasProjekt, IHasAttachments
    {
        /// <summary>
        /// Only the year of Periode is used in validation, when it is compared with the project's
        /// start and end years.
        /// </summary>
        [DataType(DataType.Date)]
        public DateTime Periode { get; set; }

        public virtual Kostenart Kostenart { get; set; }
        public int KostenartId { get; set; }

        public virtual Kostenstelle Kostenstelle { get; set; }
        public int KostenstelleId { get; set; }

        public virtual Kostenträger Kostenträger { get; set; }
        /// <summary>
        /// Unlike KostenartId and KostenstelleId, this id and ProjektId are nullable, so a booking
        /// may have no cost object or project.
        /// </summary>
        public int? KostenträgerId { get; set; }

        public virtual Projekt Projekt { get; set; }
        public int? ProjektId { get; set; }

        public virtual decimal Betrag { get; set; }
        [Required]
        public string Text { get; set; }
        public string Beschreibung { get; set; }
        public int? StorniertId { get; set; }
        public NBFinanz NBFinanz { get; set; }
        public string Quelle { get; set; }

        /// <summary>
        /// The checks use ?. on the navigation properties, so a reference that is null or not
        /// loaded skips its checks instead of failing.
        /// </summary>
        public virtual IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            if (Kostenart?.DeletedAt != null)
                yield return new ValidationResult("Es wurde eine Kostenart angegeben, die gelöscht ist.", new[] { nameof(Kostenart) });

            if (Kostenstelle?.DeletedAt != null)
                yield return new ValidationResult("Es wurde eine Kostenstelle angegeben, die gelöscht ist.", new[] { nameof(Kostenstelle) });

            if (Kostenträger?.DeletedAt != null)
                yield return new ValidationResult("Es wurde ein Kostenträger angegeben, der gelöscht ist.", new[] { nameof(Kostenträger) });

            if (Projekt?.DeletedAt != null)
                yield return new ValidationResult("Es wurde ein Projekt angegeben, das gelöscht ist.", new[] { nameof(Projekt) });

            // Erforderlich demands a Kostenträger and Keine forbids one. Any other relevance value
            // accepts either.
            if (Kostenart?.Kostenträgerrelevanz == Kostenträgerrelevanz.Erforderlich && Kostenträger == null)
                yield return new ValidationResult("Es wurde kein Kostenträger angegeben, obwohl die Kostenart eine erforderliche Kostenträgerrelevanz besitzt.", new[] { nameof(Kostenträger), nameof(Kostenart) });

            if (Kostenart?.Kostenträgerrelevanz == Kostenträgerrelevanz.Keine && Kostenträger != null)
                yield return new ValidationResult("Es wurde ein Kostenträger angegeben, obwohl die Kostenart keine Kostenträgerrelevanz besitzt.", new[] { nameof(Kostenträger), nameof(Kostenart) });

            if (Projekt?.Abgeschlossen == true)
                yield return new ValidationResult("Es wurde ein Projekt angegeben, das bereits abgeschlossen ist.", new[] { nameof(Projekt) });

            // Example: a project running 2021–2023 rejects Periode 2024 and accepts 2022. A
            // missing Projektbeginn or Projektende makes that comparison null, which counts as
            // false, so that side is unbounded. Langzeitprojekt skips the check entirely.
            if (Projekt != null
                && !Projekt.Langzeitprojekt //Wenn ein Langzeitprojekt kommt in dieser Validierung immer 0 heraus, da mit den null Abfragen gearbeitet wird.
                && (Projekt?.Projektbeginn?.Year > Periode.Year
                    || Projekt?.Projektende?.Year < Periode.Year))
                yield return new ValidationResult($"Das angegebene Projekt kann für die Periode {Periode:MM/yyy} nicht beplant werden, da sie außerhalb des Projektzeitraums liegt.", new[] { nameof(Projekt) });
        }

        public AttachmentList Attached { get; set; }
        public int? AttachedId { get; set; }
    }
}
