/*
 * Summing node of the Kostenart tree, exposing its KostenartBase children and its Kontengruppe
 * parent through IBusinessBaseSumme.
 */
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.DataAnnotations.Schema;
using Telrovik.DataModels.Interfaces;
using Telrovik.DataModels.Permission;
using Telrovik.Shared;

namespace Telrovik.DataModels.Business
{
    [PermissionHandler(typeof(KontengruppePermissionHandler))]
    public class Kontengruppe : KostenartBase, IBusinessBaseSumme
    {
        public virtual ICollection<KostenartBase> Children { get; set; }

        ICollection<BusinessBaseObject> IBusinessBaseSumme.Children
        {
            // A copy on read; a write replaces Children and needs KostenartBase items.
            get => Children.Cast<BusinessBaseObject>().ToList();
            set => Children = value.Cast<KostenartBase>().ToList();
        }

        /// <summary>
        /// Parent must be a Kontengruppe or null, else the cast throws.
        /// </summary>
        IBusinessBaseSumme IBusinessBaseSumme.Parent { get => Parent; set => Parent = (Kontengruppe)value; }
    }
}
