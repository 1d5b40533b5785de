/*
 * A Prüfung for Rechnungen with an AufteilungScope. Its validation requires a consistent pairing
 * with RequireObjectPermissions and at least one way for someone to carry out the audit.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using Telrovik.DataModels.Historization;

namespace Telrovik.DataModels.Rechnung
{
    public class Rechnungsprüfung : Prüfung, IValidatableObject
    {
        /// <summary>
        /// Umfang in der die zu prüfenden Aufteilungen berücksichtigt werden.
        /// </summary>
        public AufteilungScope AufteilungScope { get; set; }

        public override IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            // Valid pairs are object permissions with a scope other than All, or no object
            // permissions with All. For example, RequireObjectPermissions true with All fails, and
            // false with any other scope also fails.
            if (RequireObjectPermissions && AufteilungScope == AufteilungScope.All ||
                !RequireObjectPermissions && AufteilungScope != AufteilungScope.All)
            {
                yield return new ValidationResult(
                    "Die Kombination aus Objektberechtigung und Aufteilungsberechtigung ist unplausibel.",
                    new string[] { nameof(RequireObjectPermissions), nameof(AufteilungScope) });
            }

            // Persons and Groups must be non-null here, since Any throws on null. The Prüfung
            // fails only when no person, group, Rechnungsverantwortlicher or Kostenstelle route is
            // open.
            if (!Persons.Any() && !Groups.Any() && !CanRechnungsverantwortlicherAudit && !CanKostenstelleAudit)
            {
                yield return new ValidationResult(
                    "Die Prüfung kann von niemandem geprüft werden.",
                    new string[] { nameof(Persons), nameof(Groups), nameof(CanRechnungsverantwortlicherAudit), nameof(CanKostenstelleAudit) });
            }
        }
    }
}
