using Telrovik.DataModels.Base;
using Telrovik.Shared;
using System;

namespace Telrovik.DataModels.Staff
{
	/// <summary>
	/// Abstract class, representing the direct function allocation for a principal (person or group)
	/// </summary>
	[Serializable]
	public abstract class FunctionAllocation : Minimal
	{

		/// <summary>
		/// Holds a function value as int; it is cast to and from Function's unsigned value.
		/// </summary>
		public int Number { get; set; }

	}
}
