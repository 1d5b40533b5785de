using DelegateDecompiler;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Controlling.Common;
using Telrovik.DataModels.Permission;
using Telrovik.DataModels.Staff;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration;

namespace Telrovik.DataModels.Controlling.IBL
{
    /// <summary>
    /// Allgemeiner Auftrag für die IBL
    /// </summary>
    [PermissionHandler(typeof(AuftragPermissionHandler))]
    public class Auftrag : EntityBase, IValidatableObject, IHasKostenstelle, IHasKostenträger, IHasProjekt
    {

        /// <summary>
        /// Typ des Auftrags
        /// </summary>
        public int AuftragsartId { get; set; }

        /// <inheritdoc/>
        public virtual Auftragsart Auftragsart { get; set; }


        /// <inheritdoc/>
        [Required]
        public string Bezeichnung { get; set; }


        /// <summary>
        /// Auftraggeber
        /// </summary>
        public int AuftraggeberId { get; set; }

        /// <inheritdoc/>
        public virtual Person Auftraggeber { get; set; }


        /// <summary>
        /// Wunschtermin
        /// </summary>
        public DateTime? Wunschtermin { get; set; }


        /// <summary>
        /// Kostenstelle
        /// </summary>
        public int KostenstelleId { get; set; }

        /// <inheritdoc/>
        public virtual Kostenstelle Kostenstelle { get; set; }


        /// <summary>
        /// Kostenträger
        /// </summary>
        public int? KostenträgerId { get; set; }

        /// <inheritdoc/>
        public virtual Kostenträger Kostenträger { get; set; }


        /// <summary>
        /// Projekt
        /// </summary>
        public int? ProjektId { get; set; }

        /// <inheritdoc/>
        public virtual Projekt Projekt { get; set; }


        /// <summary>
        /// Abschlussdatum des Auftrages
        /// </summary>
        public DateTime? Abschlussdatum { get; set; }


        /// <summary>
        /// Arbeitszeit vom Controlling geschätzt
        /// </summary>
        public decimal Arbeitszeit { get; set; }


        /// <summary>
        /// Bemerkung
        /// </summary>
        public string Bemerkung { get; set; }

        /// <summary>
        /// Alle Leistungen zu diesem Auftrag
        /// </summary>
        public virtual ICollection<Auftragsleistung> Leistungen { get; set; }

        /// <summary>
        /// Ausführungen
        /// </summary>
        public virtual ICollection<Auftragsausführung> Ausführungen { get; set; }


        /// <inheritdoc/>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            // Without a Wunschtermin there is nothing to check, so an order with no preferred date
            // always passes.
            if (this.Wunschtermin != null)
            {
                // Only the calendar dates are compared, so a Wunschtermin on the creation day
                // itself passes whatever its time of day.
                if (this.Wunschtermin.Value.Date < this.CreatedAt.Date)
                    yield return new ValidationResult("Das Wunschdatum kann nicht vor dem Auftragsdatum liegen.", new[] { nameof(Wunschtermin) });
            }
        }
    }




    /// <summary>
    /// Konfiguration für einen <see cref="Auftrag"/>
    /// </summary>
    internal class AuftragConfiguration : EntityTypeConfiguration<Auftrag>
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="AuftragConfiguration"/> class.
        /// </summary>
        public AuftragConfiguration()
        {
            // Every Auftragsleistung must belong to an Auftrag, so its foreign key is not
            // nullable. Under Entity Framework's default conventions, a required relationship also
            // cascades deletes from the Auftrag to its Leistungen.
            this.HasMany(o => o.Leistungen).WithRequired(o => o.Auftrag);
            // Same rule for Ausführungen: none can exist without its Auftrag, and deletes cascade
            // under the default conventions.
            this.HasMany(o => o.Ausführungen).WithRequired(o => o.Auftrag);
        }
    }
}
