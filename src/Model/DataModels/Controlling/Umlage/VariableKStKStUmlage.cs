/*
 * Extends the KStKSt allocation with a set of target cost types (Kostenarten). The configuration
 * below maps that set as a many-to-many relation with no navigation back from Kostenart.
 */
using DelegateDecompiler;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Controlling.Common;
using Telrovik.DataModels.Permission;
using Telrovik.Shared;
using Telrovik.Utils.Settings;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.ModelConfiguration;
using System.Linq.Expressions;

namespace Telrovik.DataModels.Controlling.Umlage
{
    /// <summary>
    /// Variable KStKSt-Umlage
    /// </summary>
    public class VariableKStKStUmlage : AbstractKStKStUmlage
    {

        /// <summary>
        /// Zielkostenarten für das Gemeinkostenverrechnungsverfahren
        /// </summary>
        public virtual ICollection<Kostenart> Kostenarten { get; set; }
    }


    internal class VariableKStKStUmlageConfiguration : EntityTypeConfiguration<VariableKStKStUmlage>
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="VariableKStKStUmlageConfiguration"/> class.
        /// </summary>
        public VariableKStKStUmlageConfiguration()
        {

            // Because WithMany() has no argument, Kostenart gets no inverse collection. Entity
            // Framework stores the pairs in a separate join table, so one Kostenart can belong to
            // many allocations.
            this.HasMany(u => u.Kostenarten).WithMany();
        }

    }
}
