// Stand-in for the NuGet package DelegateDecompiler, which the registry does not serve.
// The library uses only its [Computed] attribute, which marks a computed property; the real
// package's decompiler, which turns such properties into LINQ expressions, is not rebuilt here.
using System;

namespace DelegateDecompiler
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Method)]
    public sealed class ComputedAttribute : Attribute
    {
    }
}
