/*
 * Repeatable, inherited class attribute that pairs Read or Write access with Function requirements
 * built from raw uint codes. SatisfiedBy uses SatisfiesAll when Type is All and Satisfies
 * otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Telrovik.DataModels.Staff;
using Telrovik.Shared;

namespace Telrovik.DataModels.Permission
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequiredFunctionAttribute : Attribute
    {
        private readonly Function[] functions;

        public RequiredFunctionAttribute(AccessType access, params uint[] functions)
        {
            Access = access;
            this.functions = functions.Select(i => new Function(i)).ToArray();
        }

        public IEnumerable<Function> Functions => functions;
        public AccessType Access { get; }
        /// <summary>
        /// Set as a named attribute argument; it defaults to Any, the first enum member, so one
        /// matching function suffices.
        /// </summary>
        public RequirementType Type { get; set; }

        public bool SatisfiedBy(Person person)
        {
            return Type == RequirementType.All ? person.SatisfiesAll(functions) : person.Satisfies(functions);
        }

        public enum AccessType
        {
            Read,
            Write
        }

        public enum RequirementType
        {
            Any,
            All
        }
    }
}
