/*
 * Defines the Artikel entity for Finanzcontrolling. It holds a unique number, name, group, fee
 * flag and price, and references a Kostenstelle, Kostenart and Steuerschlüssel plus an optional
 * Kostenträger. Records are soft-deleted by setting DeletedAt and DeletedById rather than being
 * removed. Validation rejects an article whose loaded Steuerschlüssel reports itself as deleted.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Interfaces;
using Telrovik.DataModels.Permission;
using Telrovik.DataModels.Staff;

using static Telrovik.Shared.Functions;
using Telrovik.Utils;

using System.ComponentModel.DataAnnotations.Schema;

namespace Telrovik.DataModels.Controlling.Finanzcontrolling {
    [PermissionHandler(typeof(ArtikelPermissionHandler))]
    public class Artikel : EntityBase, INotDeletable, IValidatableObject {
        /// <summary>
        /// Nummer is required, limited to 50 characters and backed by a unique database index, so
        /// two articles can never share the same number.
        /// </summary>
        [Required]
        [StringLength(50)]
        [Index(IsUnique = true)]
        public string Nummer { get; set; }
        [Required]
        public string Name { get; set; }
        public string Gruppe { get; set; }
        public bool Gebührenpflichtig { get; set; }
        public decimal Preis { get; set; }
        public string Beschreibung { get; set; }

        public int KostenstelleId { get; set; }
        public virtual Kostenstelle Kostenstelle { get; set; }

        /// <summary>
        /// The nullable id makes Kostenträger optional, whereas the non-nullable ids of
        /// Kostenstelle, Kostenart and Steuerschlüssel make those references mandatory.
        /// </summary>
        public int? KostenträgerId { get; set; }
        public virtual Kostenträger Kostenträger { get; set; }

        public int KostenartId { get; set; }
        public virtual Kostenart Kostenart { get; set; }

        public int SteuerschlüsselId { get; set; }
        public virtual Steuerschlüssel Steuerschlüssel { get; set; }

        public System.DateTime? DeletedAt { get; set; }
        public int? DeletedById { get; set; }
        public virtual Person DeletedBy { get; set; }

        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext) {
            // The null-conditional with "?? false" means a null or unloaded Steuerschlüssel
            // navigation yields no error; the error is reported against the Steuerschlüssel member
            // only when the loaded key reports IsDeleted.
            if (this.Steuerschlüssel?.IsDeleted ?? false)
                yield return new ValidationResult("Der Steuerschlüssel darf nicht gelöscht sein.", new[] {nameof(this.Steuerschlüssel)});
        }
    }
}
