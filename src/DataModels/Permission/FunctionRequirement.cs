/*
 * Extension methods that check a person against Function requirements. Satisfies needs at least
 * one of the functions and SatisfiesAll needs every one. The Requires variants throw
 * RequiredFunctionNotSatisfiedException when the matching check fails.
 */
using System.Diagnostics;
using Telrovik.DataModels.Staff;

namespace Telrovik.DataModels.Permission
{
    public static class FunctionRequirement
    {
        /// <summary>
        /// Returns at the first match. With no functions passed it returns false, so Requires with
        /// an empty list always throws.
        /// </summary>
        public static bool Satisfies(this Person person, params Telrovik.Shared.Function[] requiredFunctions)
        {
            foreach (var requiredFunction in requiredFunctions)
            {
                if (person.SatisfiesFunction(requiredFunction))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Stops at the first miss. An empty list returns true, so RequiresAll with no functions
        /// never throws.
        /// </summary>
        public static bool SatisfiesAll(this Person person, params Telrovik.Shared.Function[] requiredFunctions)
        {
            foreach (var requiredFunction in requiredFunctions)
            {
                if (!person.SatisfiesFunction(requiredFunction))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// DebuggerStepThrough makes the debugger step over this method instead of into it.
        /// </summary>
        [DebuggerStepThrough]
        public static void Requires(this Person person, params Telrovik.Shared.Function[] requiredFunctions)
        {
            if (!person.Satisfies(requiredFunctions))
			{
                throw new RequiredFunctionNotSatisfiedException();
            }
        }

        [DebuggerStepThrough]
        public static void RequiresAll(this Person person, params Telrovik.Shared.Function[] requiredFunctions)
        {
            if (!person.SatisfiesAll(requiredFunctions))
            {
				throw new RequiredFunctionNotSatisfiedException();
			}
        }
    }
}
