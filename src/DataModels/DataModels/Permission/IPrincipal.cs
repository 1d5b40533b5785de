/*
 * Exposes a read-only sequence of GroupFunctionAllocation entries named
 * ImplicitFunctionAllocations.
 */
using Telrovik.DataModels.Staff;
using System.Collections.Generic;

namespace Telrovik.DataModels.Permission
{
    public interface IPrincipal
    {
        IEnumerable<GroupFunctionAllocation> ImplicitFunctionAllocations { get; }
    }
}
