/*
 * An exported Minimal entity holding a set of Beziehungen and Prüfungen, a ValidAfter time, a
 * comment, and who modified it and when.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Staff;

namespace Telrovik.DataModels.Rechnung
{
    [Export(typeof(Minimal))]
    public class WorkflowDefinition : Minimal
    {
        public DateTime ModifiedAt { get; set; }

        public virtual Person ModifiedBy { get; set; }

        /// <summary>
        /// ModifiedById is nullable, so a definition can exist without any ModifiedBy person.
        /// </summary>
        public int? ModifiedById { get; set; }

        public string Comment { get; set; }

        public DateTime ValidAfter { get; set; }

        public virtual ICollection<PrüfungsbeziehungBase> Beziehungen { get; set; }

        public virtual ICollection<Prüfung> Prüfungen { get; set; }
    }
}
