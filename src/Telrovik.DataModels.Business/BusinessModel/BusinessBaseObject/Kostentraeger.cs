/*
 * Kostenträger is the leaf of the Kostenträger tree. Its typed Parent is a Geschäftsfeld,
 * inherited from KostenträgerBase, and the IBusinessBaseBebuchbar view exposes that parent as an
 * IBusinessBaseSumme. Besides descriptive texts and three status enums, it carries the two lock
 * flags of IHasSperre, links to a Kostenstelle and a Leistungstyp, comments, and an access control
 * list. It also names a Verantwortlicher and an optional Stellvertreter.
 */
using Telrovik.DataModels.Attributes;
using Telrovik.DataModels.Controlling.Common;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Telrovik.DataModels.Historization;
using Telrovik.DataModels.Interfaces;
using Telrovik.DataModels.Permission;
using Telrovik.DataModels.Staff;
using Telrovik.Shared;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Telrovik.DataModels.Business
{
    /// <summary>
    /// Names the permission handler type for this entity: a generic handler closed over
    /// Kostenträger itself.
    /// </summary>
    [PermissionHandler(typeof(HasKostenstelleErweiterterZugriffPermissionHandler<Kostenträger>))]
    public class Kostenträger : KostenträgerBase, IBusinessBaseBebuchbar, IHasSperre, IAccessListControlled, IResponsible, IHasKostenstelle
    {
        public string Abgrenzung { get; set; }

        public bool Beratung { get; set; }

        public KostenträgerConclusion Fazit { get; set; }

        public string Fazitbeschreibung { get; set; }
        
        public bool Buchungssperre { get; set; }

        public bool Planungssperre { get; set; }

        public bool InhaltModifizieren { get; set; }

        public string InternerHinweis { get; set; }

        public int? Menge { get; set; }

        public string Mengenbeschreibung { get; set; }

        public KostenträgerPriceAdjustment Preisanpassung { get; set; }

        public string Preispolitik { get; set; }

        public string Qualitätsstandards { get; set; }

        public string Rechtsgrundlage { get; set; }

        public KostenträgerStateState Status { get; set; }

        [DataType(DataType.Date)]
        public DateTime? BeschlussVV { get; set; }

        public string Statustext { get; set; }

        public bool Wettbewerb { get; set; }

        public string Wettbewerbssituation { get; set; }

        public string Ziel { get; set; }

        public string Zielgruppe { get; set; }

        public virtual Kostenstelle Kostenstelle { get; set; }
        /// <summary>
        /// Nullable, so a Kostenträger may exist without a Kostenstelle; the navigation above is
        /// also what satisfies IHasKostenstelle.
        /// </summary>
        public int? KostenstelleId { get; set; }

        public virtual Leistungstyp Leistungstyp { get; set; }
        /// <summary>
        /// Non-nullable foreign key, so every Kostenträger needs a Leistungstyp.
        /// </summary>
        public int LeistungstypId { get; set; }

        public virtual ICollection<Kostenträgerkommentar> Kommentare { get; set; }
        
        [RequiredModule(LicenseModule.Unternehmenssteuerung)]
        public virtual ICollection<Leistungsgruppe> Leistungsgruppen { get; set; }

        /// <summary>
        /// The setter casts to Geschäftsfeld, so assigning any other IBusinessBaseSumme, such as a
        /// Cluster, throws InvalidCastException; null passes through the cast.
        /// </summary>
        IBusinessBaseSumme IBusinessBaseBebuchbar.Parent
        {
            get => Parent;
            set => Parent = (Geschäftsfeld)value;
        }

        public virtual AccessControlList AccessControlList { get; set; }
        public int AccessControlListId { get; set; }
        
        public virtual Person Verantwortlicher { get; set; }
        /// <summary>
        /// Verantwortlicher is required through its non-nullable id, while the Stellvertreter id
        /// below may be null.
        /// </summary>
        public int VerantwortlicherId { get; set; }

        public virtual Person Stellvertreter { get; set; }
        public int? StellvertreterId { get; set; }
    }
}
