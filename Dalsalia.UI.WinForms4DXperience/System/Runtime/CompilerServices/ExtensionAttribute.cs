/*
 * Defines ExtensionAttribute in the namespace C# uses to mark extension methods, for runtimes that
 * lack it.
 */
using System;
using System.Runtime.CompilerServices;
namespace System.Runtime.CompilerServices
{

    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Method)]
    public sealed class ExtensionAttribute : Attribute
    {
        public ExtensionAttribute()
        {
        }

    }
}
