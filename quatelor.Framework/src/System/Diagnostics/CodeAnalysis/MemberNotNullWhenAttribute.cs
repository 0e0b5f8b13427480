/*
 * Internal definition of the attribute that nullable analysis reads to treat the listed members as
 * non-null when the method returns a value equal to ReturnValue. For example, true with the name
 * Value means Value is non-null after a true result. The single-name constructor wraps its name in
 * a one-element array.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;


namespace System.Diagnostics.CodeAnalysis
{
    [ExcludeFromCodeCoverage]
    [DebuggerNonUserCode]
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property, Inherited = false, AllowMultiple = true)]
    internal sealed class MemberNotNullWhenAttribute : Attribute
    {
        public Boolean ReturnValue { get; }
        public String[] Members { get; }


        public MemberNotNullWhenAttribute(Boolean returnValue, String member)
        {
            this.ReturnValue = returnValue;
            this.Members = new[] { member };
        }


        public MemberNotNullWhenAttribute(Boolean returnValue, params String[] members)
        {
            this.ReturnValue = returnValue;
            this.Members = members;
        }
    }
}
