using Telrovik.DataModels.Base;
using Telrovik.DataModels.Staff;
using System;
using System.ComponentModel.DataAnnotations;
using Telrovik.DataModels.Attributes;
using System.ComponentModel.DataAnnotations.Schema;
using System.Security.Cryptography;

namespace Telrovik.DataModels.Permission
{
	/// <summary>
	/// One entry in an access control list's change history: which person received which
	/// permission, by whom and when.
	/// </summary>
	public class AccessListHistoryItem : Minimal
	{

		/// <summary>
		/// Primary Key for local DB usage
		/// </summary>
		[Key]
		[ForeignKey("AccessControlList")]
		[Column(Order = 2)]
		public int AccessControlListId { get; set; }

		/// <summary>
		/// Part of the composite key; Column Order fixes the key column sequence, which Entity
		/// Framework needs for composite keys.
		/// </summary>
		public AccessControlList AccessControlList { get; set; }

		[Key]
		[ForeignKey("Person")]
		[Column(Order = 3)]
		public int PersonId { get; set; }
		public Person Person { get; set; }

		/// <summary>
		/// foreign key of person that created this object
		/// </summary>
		[ForeignKey("CreatedBy")]
		public int CreatedById { get; set; }

		/// <summary>
		/// The explicit foreign key keeps this link apart from Person, since both point to Person.
		/// </summary>
		public virtual Person CreatedBy { get; set; }

		/// <summary>
		/// time that the item was added
		/// </summary>
		public DateTime Time { get; set; }

		/// <summary>
		/// what rights?
		/// </summary>
		public PermissionAccess Permission{ get; set; }

		/// <summary>
		/// Wenn gesetzt, tritt dieses Recht nur für untergeordnete Elemente ein.
		/// </summary>
		public ExtendedPermission ExtendedPermission { get; set; }

	}

}
