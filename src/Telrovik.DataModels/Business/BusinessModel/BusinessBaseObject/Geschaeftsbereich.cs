/*
 * Summing node of the Kostenstelle tree, exposing its KostenstelleBase children and its parent
 * through IBusinessBaseSumme.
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
    [PermissionHandler(typeof(GeschäftsbereichPermissionHandler))]
    public class Geschäftsbereich : KostenstelleBase, IBusinessBaseSumme
    {
        public virtual ICollection<KostenstelleBase> Children { get; set; }

        ICollection<BusinessBaseObject> IBusinessBaseSumme.Children
        {
            // A copy on read; a write replaces Children and needs KostenstelleBase items.
            get => Children.Cast<BusinessBaseObject>().ToList();
            set => Children = value.Cast<KostenstelleBase>().ToList();
        }

        /// <summary>
        /// Parent must be a Geschäftsbereich or null, else the cast throws.
        /// </summary>
        IBusinessBaseSumme IBusinessBaseSumme.Parent { get => Parent; set => Parent = (Geschäftsbereich)value; }
    }
}
