/*
 * Links a function number to a Person. Permission sets whether the entry grants or blocks the
 * function when Person.SatisfiesFunction evaluates it.
 */
using System;

using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.Composition;

using Telrovik.DataModels.Attributes;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Permission;

namespace Telrovik.DataModels.Staff
{

	/// <summary>
	/// Exported through MEF under the Minimal contract.
	/// </summary>
	[Serializable]
	[Export(typeof(Minimal))]
	public class PersonFunctionAllocation : FunctionAllocation
	{

		/// <summary>
		/// Primary Key for local DB usage
		/// </summary>
		[Key]
		[ForeignKey("Principal")]
		[Column(Order = 2)]
		[field: NonSerialized]
		public int PrincipalId { get; set; }

		[Required]
		[Cascade]
		[field: NonSerialized]
		public virtual Person Principal { get; set; }

		public FunctionPermission Permission { get; set; }

	}
}
