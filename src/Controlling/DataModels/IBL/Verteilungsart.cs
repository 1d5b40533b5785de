/*
 * Defines the soft-deletable Verteilungsart, which references a Kostenart and a Kostenstelle. It
 * uses the same interfaces and write-function number as Auftragsart, but without the service and
 * instruction collections.
 */
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Controlling.Common;
using Telrovik.DataModels.Interfaces;
using Telrovik.DataModels.Permission;
using Telrovik.DataModels.Staff;

using System.ComponentModel.DataAnnotations;

namespace Telrovik.DataModels.Controlling.IBL {
    /// <summary>
    /// It uses the generic VollzugriffPermissionHandler directly, so it lacks the extra
    /// IsKostenartAllowed filter that AuftragsartPermissionHandler adds for Auftragsart.
    /// </summary>
    [PermissionHandler(typeof(VollzugriffPermissionHandler<Verteilungsart>))]
    [RequiredFunction(RequiredFunctionAttribute.AccessType.Write, 518u)]
    public class Verteilungsart : EntityBase, INotDeletable, IHasKostenart, IHasKostenstelle {
        [Required]
        public string Name { get; set; }
        public int KostenartId { get; set; }
        public virtual Kostenart Kostenart { get; set; }
        public int KostenstelleId { get; set; }
        public virtual Kostenstelle Kostenstelle { get; set; }
        public System.DateTime? DeletedAt { get; set; }
        public int? DeletedById { get; set; }
        public virtual Person DeletedBy { get; set; }
    }
}
