/*
 * BusinessBaseObject is the root of the business trees: a required Name, a unique Nummer, a
 * history link, soft-delete fields and a ParentId. The generic subclass, whose TParent must derive
 * from TBase, adds the typed Parent plus the AllParents and AllChildren collections from which
 * Ebene is computed.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Data.Entity.Validation;
using System.Linq;
using DelegateDecompiler;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Controlling;
using Telrovik.DataModels.Interfaces;
using Telrovik.DataModels.Staff;
using Telrovik.DataModels.Historization;
using System;
using Telrovik.Shared;

namespace Telrovik.DataModels.Business
{
    public abstract class BusinessBaseObject : EntityBase, IKeepsHistory, INotDeletable, IParent
    {
        [Required]
        public string Name { get; set; }

        /// <summary>
        /// Unique across the whole table, not just among siblings, and at most 16 characters.
        /// </summary>
        [Required, MaxLength(16), Index(IsUnique = true)]
        public string Nummer { get; set; }

        public string Bemerkung { get; set; }

        public int? EntityHistoryId { get; set; }
        public virtual EntityHistory EntityHistory { get; set; }

        // INotDeletable
        public DateTime? DeletedAt { get; set; }
        public virtual Person DeletedBy { get; set; }
        public int? DeletedById { get; set; }


        public int? ParentId { get; set; }

        [Computed]
        public abstract short Ebene { get; }
        
        /// <summary>
        /// Yields Nummer and Name joined by one space.
        /// </summary>
        public override string ToString()
        {
            return Nummer + " " + Name;
        }
    }

    public abstract class BusinessBaseObject<TBase, TParent> : BusinessBaseObject, IParent<TParent>
        where TBase : BusinessBaseObject
        where TParent : TBase
    {
        public virtual ICollection<TBase> AllParents { get; set; }

        public virtual ICollection<TBase> AllChildren { get; set; }

        public virtual TParent Parent { get; set; }


        /// <summary>
        /// A root with an empty AllParents has Ebene 1, and a node with two ancestors has 3;
        /// AllParents must be non-null here.
        /// </summary>
        [Computed]
        public override short Ebene => (short)(1 + AllParents.Count);
    }
}
