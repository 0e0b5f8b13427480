/*
 * Internal definition of the attribute that nullable analysis reads to treat the listed members as
 * non-null once the method or property returns. The single-name constructor wraps its name in a
 * one-element array, so Members is always an array.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;


namespace System.Diagnostics.CodeAnalysis
{
    [ExcludeFromCodeCoverage]
    [DebuggerNonUserCode]
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property, Inherited = false, AllowMultiple = true)]
    internal sealed class MemberNotNullAttribute : Attribute
    {
        public String[] Members { get; }


        public MemberNotNullAttribute(String member)
        {
            this.Members = new[] { member };
        }


        public MemberNotNullAttribute(params String[] members)
        {
            this.Members = members;
        }
    }
}
