/*
 * A bookable leaf under a Kontengruppe with its own access control list, checked by the
 * business-object permission handler that Datenserver instantiates from the attribute.
 */
using Telrovik.DataModels.Controlling.Bilanz;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Telrovik.DataModels.Permission;

namespace Telrovik.DataModels.Business
{
    [PermissionHandler(typeof(BusinessBaseObjectPermissionHandler<Kostenart>))]
    public class Kostenart : KostenartBase, IBusinessBaseBebuchbar, IAccessListControlled
    {
        public bool Artikelplanung { get; set; }

        public bool ZentralePlanung { get; set; }

        public Kostenträgerrelevanz Kostenträgerrelevanz { get; set; }

        public RechnungType Rechnungseingang { get; set; }

        public virtual Steuerschlüssel Steuerschlüssel { get; set; }
        public int? SteuerschlüsselId { get; set; }

        public virtual Bilanzposition Bilanzposition { get; set; }
        /// <summary>
        /// Non-nullable, so every Kostenart needs a primary Bilanzposition, while
        /// AlternativeBilanzposition may be absent.
        /// </summary>
        public int BilanzpositionId { get; set; }

        public virtual Bilanzposition AlternativeBilanzposition { get; set; }
        public int? AlternativeBilanzpositionId { get; set; }

        IBusinessBaseSumme IBusinessBaseBebuchbar.Parent
        {
            get => Parent;
            // Assigning a sum that is not a Kontengruppe throws InvalidCastException, while null
            // passes through.
            set => Parent = (Kontengruppe)value;
        }

        public virtual AccessControlList AccessControlList { get; set; }
        public int AccessControlListId { get; set; }
    }
}
