/*
 * Thrown by the FunctionRequirement Requires methods when a person lacks the required functions;
 * it carries a fixed German message.
 */
using System;

namespace Telrovik.DataModels.Permission
{
	[Serializable]
	public class RequiredFunctionNotSatisfiedException : Exception
	{
		public RequiredFunctionNotSatisfiedException()
			: base("Der aktuelle Benutzer ist für eine oder mehrere erforderliche Funktionen nicht berechtigt.")
		{ }
	}
}
