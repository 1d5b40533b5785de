/*
 * Validation attribute that makes a property of a Rechnung or Aufteilung required only once the
 * Rechnung has a PrüfungId. If the required check fails and a group name is set, the property
 * still passes when any property in the same group holds a value. IsValidWhenInWorkflow is the
 * per-value test for that group check.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;

namespace Telrovik.DataModels.Rechnung
{
    public class RequiredForWorkflowAttribute : ValidationAttribute
    {
        private readonly string groupName;
        /// <summary>
        /// Returning true makes the validator call the ValidationContext overload of IsValid.
        /// </summary>
        public override bool RequiresValidationContext => true;

        public RequiredForWorkflowAttribute() { }
        public RequiredForWorkflowAttribute(string groupName)
        {
            this.groupName = groupName;
        }

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            Rechnung rechnung;

            // Only Rechnung and Aufteilung are accepted. Any other instance throws
            // ArgumentException instead of returning a failure.
            if (validationContext.ObjectInstance is Rechnung validateRechnung)
            {
                rechnung = validateRechnung;
            }
            else if (validationContext.ObjectInstance is Aufteilung validateAufteilung)
            {
                // A deleted Aufteilung is never checked.
                if (validateAufteilung.IsDeleted)
                {
                    return ValidationResult.Success;
                }

                rechnung = validateAufteilung.Rechnung;
            }
            else
            {
                throw new ArgumentException("Es wurde keine Instanz von Rechnung oder Aufteilung übergeben.", nameof(validationContext));
            }

            // Without a PrüfungId every value passes.
            if (rechnung.PrüfungId.HasValue)
            {
                var propertyType = validationContext.ObjectType.GetProperty(validationContext.MemberName).PropertyType;

                // For generic enumerable properties a null value passes. An empty collection is
                // turned into null so that the required check below fails it.
                if (propertyType.IsGenericType && typeof(IEnumerable).IsAssignableFrom(propertyType))
                {
                    if (value == null)
                    {
                        return ValidationResult.Success;
                    }

                    if (!((IEnumerable<object>) value).Any())
                    {
                        value = null;
                    }
                }

                // RequiredAttribute fails null and, by default, empty or whitespace-only strings.
                var validationResult = new RequiredAttribute().GetValidationResult(value, validationContext);

                if (validationResult != ValidationResult.Success && !string.IsNullOrEmpty(groupName))
                {
                    // Searches the object's properties, this one included, for the same group
                    // name. The first one that IsValidWhenInWorkflow accepts makes the check pass.
                    // Example: A and B share group g, A is empty and B is set, so A passes.
                    foreach (var groupProperty in validationContext.ObjectType.GetProperties().Where(p => p.GetCustomAttribute<RequiredForWorkflowAttribute>()?.groupName == groupName))
                    {
                        if (groupProperty.GetCustomAttribute<RequiredForWorkflowAttribute>().IsValidWhenInWorkflow(groupProperty.GetValue(validationContext.ObjectInstance), rechnung))
                        {
                            return ValidationResult.Success;
                        }
                    }
                }

                return validationResult;
            }

            return ValidationResult.Success;
        }

        /// <summary>
        /// Strings need some non-whitespace text and empty enumerables fail. Any other value passes
        /// when it is not null.
        /// </summary>
        public virtual bool IsValidWhenInWorkflow(object value, Rechnung rechnung)
        {
            switch (value)
            {
                case string valueString:
                    return !string.IsNullOrEmpty(valueString.Trim());
                case IEnumerable<object> valueEnumerable when !valueEnumerable.Any():
                    return false;
                default:
                    return value != null;
            }
        }
    }
}
