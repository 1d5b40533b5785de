/*
 * A username bound to a person, stored in the LoginInformations table, which the password-bearing
 * subclass also maps to.
 */
using System;

using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Permission;
using Telrovik.DataModels.Attributes;
using Telrovik.DataModels.Staff;

namespace Telrovik.DataModels.Staff
{

	[Serializable]
	[Table("LoginInformations")]
	[RequiredFunction(RequiredFunctionAttribute.AccessType.Write, 3073)]
	[DefaultPermission(CanCreate = true, CanWrite = true)]
	public class LoginInformation : Minimal
	{

		/// <summary>
		/// Part of the composite key together with PersonId. The unique index on the username alone
		/// still allows each name only once in the table.
		/// </summary>
		[Key]
		[Column(Order = 3)]
		[Index(IsUnique = true)]
		public string Username { get; set; }

		/// <summary>
		/// Person and PersonId are not serialized, so a serialized login carries just the username.
		/// </summary>
		[Cascade]
		[field: NonSerialized]
		public virtual Person Person { get; set; }

		[Key]
		[ForeignKey("Person")]
		[Column(Order = 2)]
		[field: NonSerialized]
		public int PersonId { get; set; }

	}

}
