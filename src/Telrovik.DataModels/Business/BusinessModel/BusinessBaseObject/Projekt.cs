/*
 * Projekt is the leaf of the project tree, with a Cluster as parent, and carries planning texts,
 * Prüfer data and responsibility links. Its dates feed the computed span on Cluster, and Validate
 * ties them to Langzeitprojekt: such projects must have no dates, and all others need both, in
 * order. The access list and Verantwortlicher are required ids, while Stellvertreter, Prüfer and
 * UmlageKostenstelle are optional.
 */
using Telrovik.DataModels.Attributes;
using Telrovik.DataModels.Controlling.Common;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Telrovik.DataModels.Historization;
using Telrovik.DataModels.Interfaces;
using Telrovik.DataModels.Permission;
using Telrovik.DataModels.Staff;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Telrovik.DataModels.Business
{
    [PermissionHandler(typeof(ProjektPermissionHandler))]
    public class Projekt : ProjektBase, IBusinessBaseBebuchbar, IValidatableObject, IAccessListControlled, IResponsible
    {
        public bool Abgeschlossen { get; set; }

        public string Abweichung { get; set; }

        public DateTime? Abweichungsdatum { get; set; }

        public string Folgekosten { get; set; }

        public bool Langzeitprojekt { get; set; }

        public bool NBInPlan { get; set; }

        /// <summary>
        /// Cluster takes the minimum of these over its descendants.
        /// </summary>
        [DataType(DataType.Date)]
        public DateTime? Projektbeginn { get; set; }

        [DataType(DataType.Date)]
        public DateTime? Projektende { get; set; }

        public string Notwendigkeit { get; set; }

        public string Nutzen { get; set; }

        public string Priorität { get; set; }

        /// <summary>
        /// Free text here, unlike the enum Status on Kostenträger.
        /// </summary>
        public string Status { get; set; }

        public ProjektTarget Ziel { get; set; }

        public string Prüfbericht { get; set; }

        public DateTime? Prüfungsdatum { get; set; }

        public string Qualitätsstandards { get; set; }

        public virtual KostenstelleBase UmlageKostenstelle { get; set; }
        public int? UmlageKostenstelleId { get; set; }

        public double Wirksamkeit { get; set; }

        public string Besonderheiten { get; set; }

        public string Abhängigkeiten { get; set; }

        public string Auftraggeber { get; set; }

        public bool ProjektManagement { get; set; }

        public virtual Person Prüfer { get; set; }
        public int? PrüferId { get; set; }

        /// <summary>
        /// Casts to Cluster, so any other IBusinessBaseSumme throws InvalidCastException; null
        /// passes through.
        /// </summary>
        IBusinessBaseSumme IBusinessBaseBebuchbar.Parent { get => Parent; set => Parent = (Cluster)value; }

        public virtual AccessControlList AccessControlList { get; set; }
        public int AccessControlListId { get; set; }

        public virtual Person Verantwortlicher { get; set; }
        public int VerantwortlicherId { get; set; }

        public virtual Person Stellvertreter { get; set; }
        public int? StellvertreterId { get; set; }

        /// <summary>
        /// A lazy iterator: the checks run only as results are enumerated, and one project can
        /// yield several errors, each naming the offending members.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            // A Langzeitprojekt forbids both dates, and each date present gives its own error.
            if (Langzeitprojekt)
            {
                if (Projektbeginn.HasValue)
                    yield return new ValidationResult("Für Langzeitprojekte darf kein Projektbeginn angegeben werden.", new[] { nameof(Projektbeginn) });
                if (Projektende.HasValue)
                    yield return new ValidationResult("Für Langzeitprojekte darf kein Projektende angegeben werden.", new[] { nameof(Projektende) });
            }
            else
            {
                // Otherwise both dates are required, with one error for each missing date.
                if (!Projektbeginn.HasValue)
                    yield return new ValidationResult("Wenn es sich nicht um ein Langzeitprojekt handelt, muss ein Projektbeginn angegeben werden.", new[] { nameof(Projektbeginn) });
                if (!Projektende.HasValue)
                    yield return new ValidationResult("Wenn es sich nicht um ein Langzeitprojekt handelt, muss ein Projektende angegeben werden.", new[] { nameof(Projektende) });
                // A lifted comparison that is false when either date is null, so only the
                // missing-date error appears; equal dates pass.
                if (Projektbeginn > Projektende)
                    yield return new ValidationResult("Der Projektbeginn muss vor dem Projektende liegen.", new[] { nameof(Projektbeginn), nameof(Projektende) });
            }
        }
    }
}
