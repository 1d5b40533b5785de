/*
 * Represents one person's direct entry in an access control list. The entry holds a permission
 * level plus granted and denied extended permission flags. SatisfiesExtendedPermission combines
 * these with the person's admin flag and with the group rows of the same list. Equality covers the
 * principal, the permission and both flag sets.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using Telrovik.DataModels.Attributes;
using Telrovik.DataModels.Staff;

namespace Telrovik.DataModels.Permission
{
	public class AccessListPerson : AccessListItem, IAccessListItem
	{
		/// <summary>
		/// Index column order is AccessControlListId first, PrincipalId second and Permission
		/// third.
		/// </summary>
		private const string CombinedIndexName = "IX_AccessListPerson_Combined";

		[Key]
		[ForeignKey(nameof(Principal))]
		[Column(Order = 3)]
		[Index(CombinedIndexName, 2, IsUnique = true)]
		public int PrincipalId { get; set; }

		[Cascade]
		public virtual Person Principal { get; set; }

		[Key]
		[ForeignKey(nameof(AccessControlList))]
		[Column(Order = 2)]
		[Index(CombinedIndexName, 1, IsUnique = true)]
		public int AccessControlListId { get; set; }
		public virtual AccessControlList AccessControlList { get; set; }

		[Required]
		[Index(CombinedIndexName, 3)]
		public PermissionAccess Permission { get; set; }

		/// <summary>
		/// The setter casts its value, so a non-null principal that is not a Person throws
		/// InvalidCastException.
		/// </summary>
		IPrincipal IAccessListItem.Principal
		{
			get => Principal;
			set => Principal = (Person) value;
		}

		public ExtendedPermission DeniedExtendedPermissions { get; set; }

		/// <summary>
		/// Admins always pass. Otherwise a Deny entry or a denied flag fails, so a denial overrides
		/// any grant from a group. If neither applies, the flag must be granted on this entry or on
		/// an intermediate row for this person in one of the list's groups. HasFlag needs every bit
		/// of the argument to be set. A zero argument therefore fails for non-admins, because every
		/// value satisfies HasFlag(0).
		/// </summary>
		public bool SatisfiesExtendedPermission(ExtendedPermission extendedPermission)
		{
			return Principal.IsAdmin ||
			       // Zugriff verweigert
			       (Permission != PermissionAccess.Deny &&
				       // Zusätzliche Rechte verweigert
				       !DeniedExtendedPermissions.HasFlag(extendedPermission) &&
				       // Berechtigung direkt vergeben oder in einer Gruppe für die der Benutzer berechtigt ist
				       (ExtendedPermissions.HasFlag(extendedPermission) ||
				        AccessControlList.Groups.Any(g => g.Intermediates.Any(i => i.PersonId == PrincipalId && i.ExtendedPermissions.HasFlag(extendedPermission)))));
		}

		/// <summary>
		/// AccessControlListId is not compared, so equal entries for one person in different lists
		/// count as equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			var objAccessListPerson = obj as AccessListPerson;

			return objAccessListPerson != null &&
			       PrincipalId.Equals(objAccessListPerson.PrincipalId) &&
			       Permission == objAccessListPerson.Permission &&
			       ExtendedPermissions == objAccessListPerson.ExtendedPermissions &&
			       DeniedExtendedPermissions == objAccessListPerson.DeniedExtendedPermissions;
		}

		/// <summary>
		/// Mixes the same four fields that Equals compares, so entries that are equal also hash
		/// alike.
		/// </summary>
		public override int GetHashCode()
		{
			var hashCode = -17535363;
			hashCode = hashCode * -1521134295 + PrincipalId.GetHashCode();
			hashCode = hashCode * -1521134295 + Permission.GetHashCode();
			hashCode = hashCode * -1521134295 + ExtendedPermissions.GetHashCode();
			hashCode = hashCode * -1521134295 + DeniedExtendedPermissions.GetHashCode();
			return hashCode;
		}
	}
}
