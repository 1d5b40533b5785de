/*
 * Task holds a responsible Person, an optional due date, a required Beschreibung and a status
 * history, with equality that also compares these values.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Collections.Generic;
using System.Linq;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Telrovik.DataModels.Permission;
using Telrovik.DataModels.Staff;
using Telrovik.Shared;
using Telrovik.DataModels.Attributes;
using System;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Historization;

namespace Telrovik.DataModels.Attachment
{
    public class Task : Minimal
	{
		public virtual Person Verantwortlicher { get; set; }
		public int VerantwortlicherId { get; set; }

		public ICollection<TaskStatusListItem> StatusList { get; set; }

		public DateTime? Fälligkeitsdatum { get; set; }

		[Required]
		public string Beschreibung { get; set; }

        public override bool Equals(object obj)
        {
			// Minimal.Equals must pass first, so differing Ids rule out equality whatever the
			// fields hold.
			if (base.Equals(obj))
			{
				var entry = obj as Task;

				// StatusList matches when both refer to the same list, including both null, or
				// when both hold equal items in the same order per TaskStatusListItem.Equals.
				return (entry != null) &&
						this.VerantwortlicherId == entry.VerantwortlicherId &&
						(this.StatusList == entry.StatusList || this.StatusList != null && entry.StatusList != null && this.StatusList.SequenceEqual(entry.StatusList)) &&
						this.Fälligkeitsdatum == entry.Fälligkeitsdatum &&
						this.Beschreibung == entry.Beschreibung;
			}

			return false;
        }

        /// <summary>
        /// Only Id feeds the hash, which stays consistent because equal tasks share an Id.
        /// </summary>
        public override int GetHashCode()
        {
			return base.GetHashCode();
        }
    }

}
