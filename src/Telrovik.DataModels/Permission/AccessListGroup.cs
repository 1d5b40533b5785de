/*
 * One group's entry in an access control list, together with its write flag and its intermediate
 * rights. It is keyed by the list and the group, and deleting either of them removes the entry.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;
using System.Collections.Generic;

using Telrovik.DataModels.Staff;

namespace Telrovik.DataModels.Permission
{

	public class AccessListGroup : AccessListItem, IAccessListItem
	{

		/// <summary>
		/// Shared by both key columns below, so each group appears at most once per list, with the
		/// list column first in the index.
		/// </summary>
		private const string CombinedIndexName = "IX_AccessListGroup_Combined";

		/// <summary>
		/// Primary Key for local DB usage
		/// </summary>
		[Key]
		[ForeignKey("Principal")]
		[Column(Order = 3)]
		[Index(CombinedIndexName, IsUnique = true, Order = 2)]
		public int PrincipalId { get; set; }

		public virtual Group Principal { get; set; }

		[Key]
		[ForeignKey("AccessControlList")]
		[Column(Order = 2)]
		[Index(CombinedIndexName, IsUnique = true, Order = 1)]
		public int AccessControlListId { get; set; }

		public virtual AccessControlList AccessControlList { get; set; }

		/// <summary>
		/// Rights granted (or denied) for the principal.
		/// </summary>
		[InverseProperty("AccessListGroup")]
		public virtual ICollection<AccessListIntermediate> Intermediates { get; set; }

		public bool CanWrite { get; set; }

		/// <summary>
		/// Assigning a principal that is not a Group through the interface throws an
		/// InvalidCastException.
		/// </summary>
		IPrincipal IAccessListItem.Principal { get => Principal; set => Principal = (Group)value; }
	}

	public class AccessListGroupConfiguration : EntityTypeConfiguration<AccessListGroup>
	{

		private AccessListGroupConfiguration()
		{
			// Deleting an access control list or a group cascades to these entries. The group side
			// has no inverse collection on Group.
			HasRequired(e => e.AccessControlList).WithMany(e => e.Groups).WillCascadeOnDelete();
			HasRequired(e => e.Principal).WithMany().WillCascadeOnDelete();
		}

	}

}
