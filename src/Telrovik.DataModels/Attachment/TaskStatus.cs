/*
 * TaskStatusListItem records one status change of a Task: who made it, which TaskStatus, when, and
 * an optional comment. Task compares its StatusList item by item with this Equals.
 */
using Telrovik.DataModels.Attributes;
using Telrovik.DataModels.Staff;
using System;
using System.ComponentModel.DataAnnotations.Schema;
using Telrovik.DataModels.Base;
using Telrovik.Shared;
using Telrovik.DataModels.Historization;

namespace Telrovik.DataModels.Attachment
{
    public class TaskStatusListItem : Minimal
    {
		public virtual Person Person { get; set; }
		public int PersonId { get; set; }

		public TaskStatus Status { get; set; }

		public DateTime ChangedAt { get; set; }

        public string Comment { get; set; }

		public override bool Equals(object obj)
        {
            // Beyond Minimal's Id check, the person id, status, change time and comment must all
            // match; the Person navigation itself is not compared.
            if (base.Equals(obj))
            {
				var entry = obj as TaskStatusListItem;

				return (entry != null) &&
						this.PersonId == entry.PersonId && 
						this.Status == entry.Status &&
						this.ChangedAt == entry.ChangedAt &&
						this.Comment == entry.Comment;
			}

			return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    /// <summary>
    /// Stored as the integers shown; Neu, value 0, is the default.
    /// </summary>
    public enum TaskStatus
    {
        Neu = 0,
        InBearbeitung = 1,
        Pausiert = 2,
        Erledigt = 3,
        Abgebrochen = 4,
        Hinfällig = 5
    }

}
