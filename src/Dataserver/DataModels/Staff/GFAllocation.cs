/*
 * Links one function number to one Group, which is required and is keyed by PrincipalId. Unlike
 * the person-side allocation, it has no Permission, so a group allocation can only grant a
 * function.
 */
using Telrovik.DataModels.Attributes;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Telrovik.DataModels.Staff
{
	public class GroupFunctionAllocation : FunctionAllocation
	{

		/// <summary>
		/// Primary Key for local DB usage
		/// </summary>
		[Key]
		[ForeignKey("Principal")]
		[Column(Order = 2)]
		public int PrincipalId { get; set; }

		[Required]
		[Cascade]
		public virtual Group Principal { get; set; }

	}

}
