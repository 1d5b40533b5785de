using Telrovik.DataModels.Attributes;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Interfaces;
using Telrovik.DataModels.Permission;
using Telrovik.DataModels.Staff;
using Telrovik.Utils.Settings;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace Telrovik.DataModels.Controlling.Umlage
{
    /// <summary>
    /// Basistyp für eine Umlage
    /// </summary>
    [RequiredFunction(RequiredFunctionAttribute.AccessType.Write, 131594u)]
    [DefaultPermission(CanCreate = true, CanWrite = true)]
    public abstract class Umlage<TQuelle> : Umlage
    {

        /// <summary>
        /// Quell-Objekt bereitstellen
        /// </summary>
        public virtual TQuelle Quelle { get; set; }



        /// <summary>
        /// Kostenträgerrelevanz der Umlagenkostenart prüfen
        /// </summary>
        /// <param name="error">Fehlermeldung</param>
        /// <returns>True, wenn ein ein Fehler vorliegt</returns>
        protected bool CheckKostenträgerrelevanz(out ValidationResult error) =>
            CheckKostenträgerrelevanz(out error, Kostenträgerrelevanz.Optional);

        /// <summary>
        /// Kostenträgerrelevanz der Umlagenkostenart prüfen
        /// </summary>
        /// <param name="error">Fehlermeldung</param>
        /// <param name="targets">Erlaubte Zielwerte</param>
        /// <returns>True, wenn ein ein Fehler vorliegt</returns>
        protected bool CheckKostenträgerrelevanz(out ValidationResult error, params Business.Kostenträgerrelevanz[] targets) =>
            CheckKostenträgerrelevanz(
                (this as IHasUmlagekostenart)?.Umlagenkostenart,
                nameof(IHasUmlagekostenart.Umlagenkostenart),
                out error, targets);

        /// <summary>
        /// Kostenträgerrelevanz der Umlagenkostenart prüfen
        /// </summary>
        /// <param name="kostenart">Zu prüfende Kostenart</param>
        /// <param name="propertyName">Name des Properties der Kostenart</param>
        /// <param name="error">Fehlermeldung</param>
        /// <param name="allowedValues">Erlaubte Zielwerte</param>
        /// <returns>True, wenn ein ein Fehler vorliegt</returns>
        protected static bool CheckKostenträgerrelevanz(
            Business.Kostenart kostenart,
            string propertyName,
            out ValidationResult error,
            params Business.Kostenträgerrelevanz[] allowedValues)
        {
            // A missing Kostenart is never an error. If no allowed values are passed, any
            // Kostenart that is set fails.
            if (kostenart != null && !allowedValues.Contains(kostenart.Kostenträgerrelevanz))
            {
                // The message lists the enum names of the allowed values, for example "Optional"
                // for the one-argument overload.
                error = new ValidationResult(
                    $"{propertyName} muss eine der folgenden Kostenträgerrelevanzen haben: {String.Join(", ", allowedValues.Select(v => Enum.GetName(typeof(Business.Kostenträgerrelevanz), v)))}",
                    new[] { propertyName });
                return true;
            }

            // The out parameter must be assigned on every path; null means no error.
            error = null;
            return false;
        }



        /// <summary>
        /// Quelle auf Sperre prüfen
        /// </summary>
        /// <param name="error">Fehlermeldung</param>
        /// <returns>True, wenn ein ein Fehler vorliegt</returns>
        protected bool CheckQuelleForSperre(out ValidationResult error)
        {
            // Only sources that implement IHasSperre have locks to check. Any other Quelle always
            // passes.
            if (Quelle != null && Quelle is IHasSperre hasSperre)
            {
                // For the Ist basis, only the Buchungssperre blocks the Umlage.
                if (this.BasisType == BasisType.Ist && hasSperre.Buchungssperre)
                {
                    error = new ValidationResult("Die Quelle besitzt eine Buchungssperre.", new[] { nameof(Quelle) });
                    return true;
                }

                // Every other basis counts as planning, so there only the Planungssperre blocks
                // it.
                if (this.BasisType != BasisType.Ist && hasSperre.Planungssperre)
                {
                    error = new ValidationResult("Die Quelle besitzt eine Planungssperre.", new[] { nameof(Quelle) });
                    return true;
                }
            }


            error = null;
            return false;
        }



        /// <summary>
        /// Prüfen, ob ein angegebenes Projekt in der aktuellen Basis liegt
        /// </summary>
        /// <param name="projekt">Zu prüfendes Projekt</param>
        /// <param name="error">Validierungsfehlermeldung</param>
        /// <returns>True, wenn ein Fehler vorliegt</returns>
        protected bool CheckIfProjektInBasis(Projekt projekt, out ValidationResult error)
        {
            // Langzeitprojekte are valid in every basis year.
            if (projekt != null && !projekt.Langzeitprojekt)
            {
                // Unlike the lifted comparison in Kapazitätsverteilung, a project that is not a
                // Langzeitprojekt must have both Projektbeginn and Projektende here. A null value
                // throws on .Value. Both bounds are inclusive, so a project starting and ending in
                // the basis year passes.
                if ((projekt.Projektbeginn.Value.Year > BasisYear)
                    || projekt.Projektende.Value.Year < BasisYear)
                {
                    error = new ValidationResult("Das Projekt liegt außerhalb des Basiszeitraums.", new[] { projekt.Name });
                    return true;
                }
            }


            error = null;
            return false;
        }



        /// <summary>
        /// Prüfen, ob ein Verteilungsschlüssel in der Basis der Umlage liegt
        /// </summary>
        /// <param name="verteilungsschlüssel">Zu prüfender Verteilungsschlüssel</param>
        /// <param name="error">Validierungsfehlermeldung</param>
        protected bool CheckIfVerteilungsschlüsselInBasis(Verteilungsschlüssel verteilungsschlüssel, out ValidationResult error)
        {
            // Without a Verteilungsschlüssel there is nothing to check.
            if (verteilungsschlüssel != null)
            {
                // BasisType and BasisYear must both match. The same year with a different basis
                // type is still rejected.
                if (verteilungsschlüssel.BasisType != this.BasisType || verteilungsschlüssel.BasisYear != BasisYear)
                {
                    error = new ValidationResult("Der Verteilungsschlüssel befindet sich in einer anderen Basis als die Umlage.", new[] { nameof(Verteilungsschlüssel) });
                    return true;
                }
            }


            error = null;
            return false;
        }

    }




    /// <summary>
    /// Basistyp für eine Umlage
    /// </summary>
    public abstract class Umlage : EntityBase, INotDeletable
    {

        /// <summary>
        /// Name
        /// </summary>
        [Required]
        public string Name { get; set; }

        /// <summary>
        /// Sortierreihenfolge
        /// </summary>
        public int Order { get; set; }

        /// <summary>
        /// Löschdatum
        /// </summary>
        public DateTime? DeletedAt { get; set; }

        /// <summary>
        /// Löschbenutzer-Id
        /// </summary>
        public int? DeletedById { get; set; }

        /// <summary>
        /// Löschbenutzer
        /// </summary>
        public Person DeletedBy { get; set; }

        /// <summary>
        /// Basis
        /// </summary>
        public BasisType BasisType { get; set; }

        /// <summary>
        /// Basisjahr
        /// </summary>
        public short BasisYear { get; set; }

        /// <summary>
        /// Id der Quelle
        /// </summary>
        public int QuelleId { get; set; }

    }
}
