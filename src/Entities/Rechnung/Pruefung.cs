using Telrovik.DataModels.Base;
using Telrovik.DataModels.Staff;
using Telrovik.Shared;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity.ModelConfiguration;

namespace Telrovik.DataModels.Rechnung
{
    public abstract class Prüfung : Minimal, IValidatableObject
    {
        /// <summary>
        /// Each subclass decides who may audit. The base adds no rule.
        /// </summary>
        public abstract IEnumerable<ValidationResult> Validate(ValidationContext validationContext);

        /// <summary>
        /// Fremdschlüssel auf Workflow.
        /// </summary>
        public int WorkflowDefinitionId { get; set; }

        /// <summary>
        ///     Beziehung auf Workflow.
        /// </summary>
        public virtual WorkflowDefinition WorkflowDefinition { get; set; }

        /// <summary>
        ///     Name der Prüfung.
        /// </summary>
        [Required]
        public string Name { get; set; }

        public int Color { get; set; }

        /// <summary>
        ///     Navigation zur Personenbeziehung.
        /// </summary>
        public virtual ICollection<Person> Persons { get; set; }

        /// <summary>
        ///     Navigation zur Personenbeziehung.
        /// </summary>
        public virtual ICollection<Person> ActualPersons { get; set; }

        /// <summary>
        ///     Navigation zur Gruppenbeziehung.
        /// </summary>
        public virtual ICollection<Group> Groups { get; set; }

        public bool CanRechnungsverantwortlicherAudit { get; set; }
        public bool CanKostenstelleAudit { get; set; }

        public bool RequireObjectPermissions { get; set; }

        public bool ExcludePreviousAuditors { get; set; }

        /// <summary>
        /// Used for copying the audit to another group having access to the scope of the invoice. Not required when one of the three options above is used.
        /// </summary>
        public string GroupName { get; set; }
    }

    internal class PrüfungConfiguration : EntityTypeConfiguration<Prüfung>
    {
        public PrüfungConfiguration()
        {
            // All three have no inverse on Person or Group, so EF creates a separate join table
            // per collection.
            this.HasMany(o => o.Persons).WithMany();
            this.HasMany(o => o.Groups).WithMany();
            this.HasMany(o => o.ActualPersons).WithMany();
        }
    }
}
