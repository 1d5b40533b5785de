/*
 * Defines an audit step for invoice splits: it adds an option that lets the person responsible for
 * the split do the audit, and it rejects audit definitions that nobody could carry out.
 */
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Staff;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace Telrovik.DataModels.Rechnung
{
    public class Aufteilungsprüfung : Prüfung
    {
        public bool CanAufteilungsverantwortlicherAudit { get; set; }

        public override IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            // The error is raised only if there are no persons, no groups and none of the three
            // role flags is set. Any one of these is enough to pass.
            if ((Persons == null || !Persons.Any()) && (Groups == null || !Groups.Any()))
            {
                if (!CanRechnungsverantwortlicherAudit && !CanKostenstelleAudit && !CanAufteilungsverantwortlicherAudit)
                {
                    yield return new ValidationResult("Die Prüfung kann von niemandem geprüft werden.", new[] { "Persons", "Groups", "CanRechnungsverantwortlicherAudit", "CanKostenstelleAudit", "CanAufteilungsverantwortlicherAudit" });
                }
            }
        }
    }
}
