/*
 * Base for the relations that connect audits within a workflow definition, each with a priority
 * and conditions. Its validation uses the marker interfaces IHasSource and IHasTarget to decide
 * which ends a derived type may fill.
 */
using Telrovik.DataModels.Base;
using Telrovik.Shared;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Collections.Generic;
using System.Data.Entity.ModelConfiguration;

namespace Telrovik.DataModels.Rechnung
{
    public abstract class PrüfungsbeziehungBase : Minimal, IValidatableObject
    {
        /// <summary>        
        /// Fremdschlüssel auf einen Workflow
        /// </summary>
        [Key]
        [Column(Order = 2)]
        [ForeignKey("WorkflowDefinition")]
        public int WorkflowDefinitionId { get; set; }        
        public WorkflowDefinition WorkflowDefinition { get; set; }

        public virtual Prüfung Source { get; set; }

        public int? SourceId { get; set; }

        public virtual Prüfung Target { get; set; }

        public int? TargetId { get; set; }

        public int Priority { get; set; }

        public virtual ICollection<Condition> Conditions { get; set; }

        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            // A type without IHasSource must leave both the navigation and the id empty; either
            // one being set is an error.
            if (!(this is IHasSource) && (Source != null || SourceId != null))
            {
                yield return new ValidationResult($"Die Quelle der Beziehung muss leer sein.", new[] { nameof(Source), nameof(SourceId) });
            }

            // The same rule applies to the target end for types without IHasTarget.
            if (!(this is IHasTarget) && (Target != null || TargetId != null))
            {
                yield return new ValidationResult($"Das Ziel der Beziehung muss leer sein.", new[] { nameof(Target), nameof(TargetId) });
            }

            // An error needs both the navigations and the ids to compare equal. For example, with
            // neither navigation loaded and SourceId and TargetId both 5, this check fails.
            if (this is IHasSource && this is IHasTarget && Source == Target && SourceId == TargetId)
            {
                yield return new ValidationResult($"Quelle und Ziel müssen unterschiedlich sein.", new[] { nameof(Source), nameof(SourceId), nameof(Target), nameof(TargetId) });
            }
        }
    }
}
