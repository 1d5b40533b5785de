/*
 * Describes a condition that tests a named property with an operator and an optional string value.
 * Validation ensures that operators which need no operand carry no value.
 */
using Telrovik.Shared;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Telrovik.DataModels.Rechnung
{
    public abstract class PropertyCondition : Condition, IValidatableObject
    {
        public string Property { get; set; }
        public ConditionOperator Operator { get; set; }
        public string Value { get; set; }

        /// <summary>
        /// This method is virtual so derived conditions can add checks. An override that still
        /// wants these operator checks must also yield the base results.
        /// </summary>
        public virtual IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            // IsTrue, IsFalse, Empty and NotEmpty test the property on its own, so each one
            // rejects any non-null Value, even an empty one. Every other operator falls to default
            // and is not checked here, so a comparison with no Value passes this method.
            switch (this.Operator)
            {
                case (ConditionOperator.IsTrue):
                    if (this.Value != null)
                    {
                        yield return new ValidationResult("Wenn die Bedingung \"trifft zu\" gesetzt ist, darf kein Wert angegeben werden.", new[] { nameof(Value) });
                    }
                    break;
                case (ConditionOperator.IsFalse):
                    if (this.Value != null)
                    {
                        yield return new ValidationResult("Wenn die Bedingung \"trifft nicht zu\" gesetzt ist, darf kein Wert angegeben werden.", new[] { nameof(Value) });
                    }
                    break;
                case (ConditionOperator.Empty):
                    if (this.Value != null)
                    {
                        yield return new ValidationResult("Wenn die Bedingung \"ist leer\" gesetzt ist, darf kein Wert angegeben werden.", new[] { nameof(Value) });
                    }
                    break;
                case (ConditionOperator.NotEmpty):
                    if (this.Value != null)
                    {
                        yield return new ValidationResult("Wenn die Bedingung \"ist nicht leer\" gesetzt ist, darf kein Wert angegeben werden.", new[] { nameof(Value) });
                    }
                    break;
                default:
                    break;
            }
        }
    }
}
