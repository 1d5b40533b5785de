/*
 * Summing node of the project tree: it holds child ProjektBase entries, exposes them through
 * IBusinessBaseSumme and derives a date span from its descendants.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Linq;
using DelegateDecompiler;
using Telrovik.DataModels.Attributes;
using Telrovik.DataModels.Permission;
using Telrovik.DataModels.Interfaces;
using Telrovik.Shared;

namespace Telrovik.DataModels.Business
{
    [PermissionHandler(typeof(ClusterPermissionHandler))]
    public class Cluster : ProjektBase, IBusinessBaseSumme
    {
        public virtual ICollection<ProjektBase> Children { get; set; }

        ICollection<BusinessBaseObject> IBusinessBaseSumme.Children
        {
            // Returns a fresh list, so adding to it leaves Children unchanged; the setter replaces
            // Children and throws InvalidCastException for items that are not ProjektBase.
            get => Children.Cast<BusinessBaseObject>().ToList();
            set => Children = value.Cast<ProjektBase>().ToList();
        }

        IBusinessBaseSumme IBusinessBaseSumme.Parent { get => Parent; set => Parent = (Cluster)value; }

        [NotMapped, Computed, DataType(DataType.Date)]
        public DateTime? Projektbeginn => AllChildren?.OfType<Projekt>().Min(c => c.Projektbeginn);

        [NotMapped, Computed, DataType(DataType.Date)]
        public DateTime? Projektende => AllChildren?.OfType<Projekt>().Max(c => c.Projektende);
    }
}
