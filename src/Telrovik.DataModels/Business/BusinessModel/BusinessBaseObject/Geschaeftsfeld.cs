/*
 * Summing node of the Kostenträger tree, holding planning texts, linked projects, and children
 * exposed through IBusinessBaseSumme.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using Telrovik.DataModels.Attributes;
using Telrovik.DataModels.Interfaces;
using Telrovik.DataModels.Permission;
using Telrovik.Shared;

namespace Telrovik.DataModels.Business
{
    [PermissionHandler(typeof(GeschäftsfeldPermissionHandler))]
    public class Geschäftsfeld : KostenträgerBase, IBusinessBaseSumme
    {
        public string AnforderungenAnIHK { get; set; }

        public string AnforderungenAnKSt { get; set; }

        public string Leitbildbezug { get; set; }

        public string Rahmenbedingungen { get; set; }

        public virtual ICollection<ProjektBase> Projekte { get; set; }

        /// <summary>
        /// Lazily filters Projekte to those without DeletedAt; it is null when Projekte is null.
        /// </summary>
        public IEnumerable<ProjektBase> AktiveProjekte => Projekte?.Where(a => !a.DeletedAt.HasValue);

        public virtual ICollection<KostenträgerBase> Children { get; set; }

        ICollection<BusinessBaseObject> IBusinessBaseSumme.Children
        {
            // A copy on read; a write replaces Children and needs KostenträgerBase items.
            get => Children.Cast<BusinessBaseObject>().ToList();
            set => Children = value.Cast<KostenträgerBase>().ToList();
        }

        /// <summary>
        /// Parent must be a Geschäftsfeld or null, else the cast throws.
        /// </summary>
        IBusinessBaseSumme IBusinessBaseSumme.Parent { get => Parent; set => Parent = (Geschäftsfeld)value; }
    }
}
