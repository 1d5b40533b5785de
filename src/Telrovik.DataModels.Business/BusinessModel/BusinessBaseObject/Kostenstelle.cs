/*
 * A bookable leaf under a Geschäftsbereich with booking and planning locks, an access list, a
 * responsible person and an optional deputy. Its IsAllowed result decides whether its
 * Geschäftsbereich passes.
 */
using Telrovik.DataModels.Interfaces;
using Telrovik.DataModels.Permission;
using Telrovik.DataModels.Staff;

namespace Telrovik.DataModels.Business
{
    [PermissionHandler(typeof(BusinessBaseObjectPermissionHandler<Kostenstelle>))]
    public class Kostenstelle : KostenstelleBase, IBusinessBaseBebuchbar, IHasSperre, IAccessListControlled, IResponsible
    {
        public bool Buchungssperre { get; set; }

        public bool Planungssperre { get; set; }

        IBusinessBaseSumme IBusinessBaseBebuchbar.Parent
        {
            get => Parent;
            // Only a Geschäftsbereich fits; any other sum throws InvalidCastException.
            set => Parent = (Geschäftsbereich)value;
        }

        public virtual AccessControlList AccessControlList { get; set; }
        public int AccessControlListId { get; set; }

        public virtual Person Verantwortlicher { get; set; }
        /// <summary>
        /// Required, unlike the nullable StellvertreterId.
        /// </summary>
        public int VerantwortlicherId { get; set; }

        public virtual Person Stellvertreter { get; set; }
        public int? StellvertreterId { get; set; }
    }
}
