/*
 * Defines the soft-deletable Auftragsart, which ties a Kostenart and a Kostenstelle to a
 * Verrechnungssatz. It also lists the Leistungsarten and Anweisungsarten that belong to the type.
 * Read filtering comes from AuftragsartPermissionHandler, and write access needs the function
 * number given in the attribute.
 */
using System.Collections.Generic;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Controlling.Common;
using Telrovik.DataModels.Interfaces;
using Telrovik.DataModels.Permission;
using Telrovik.DataModels.Staff;

using System.ComponentModel.DataAnnotations;
using System.Data.Entity.ModelConfiguration;

namespace Telrovik.DataModels.Controlling.IBL {
    [PermissionHandler(typeof(AuftragsartPermissionHandler))]
    [RequiredFunction(RequiredFunctionAttribute.AccessType.Write, 518u)]
    public class Auftragsart : EntityBase, INotDeletable, IHasKostenart, IHasKostenstelle {
        [Required]
        public string Name { get; set; }
        public int KostenartId { get; set; }
        public virtual Kostenart Kostenart { get; set; }
        public int KostenstelleId { get; set; }
        public virtual Kostenstelle Kostenstelle { get; set; }
        public decimal Verrechnungssatz { get; set; }
        public virtual ICollection<Leistungsart> Leistungsarten { get; set; }
        public virtual ICollection<Anweisungsart> Anweisungsarten { get; set; }
        /// <summary>
        /// A set DeletedAt marks the type as deleted, and AuftragPermissionHandler then hides
        /// closed orders that use this type.
        /// </summary>
        public System.DateTime? DeletedAt { get; set; }
        public int? DeletedById { get; set; }
        public virtual Person DeletedBy { get; set; }
    }

    internal class AuftragsartConfiguration : EntityTypeConfiguration<Auftragsart> {
        public AuftragsartConfiguration() {
            // Both collections are registered as to-many relationships; Leistungsart has no
            // navigation back, so the other side of the relationship follows Entity Framework
            // conventions.
            HasMany(o => o.Leistungsarten);
            HasMany(o => o.Anweisungsarten);
        }
    }
}
