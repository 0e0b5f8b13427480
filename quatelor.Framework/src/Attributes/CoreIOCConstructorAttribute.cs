/*
 * Memberless marker attribute for constructors, so only its presence carries information.
 */
using System;
using System.Diagnostics.CodeAnalysis;


namespace quatelor.Framework.Attributes
{
    [ExcludeFromCodeCoverage]
    [AttributeUsage(AttributeTargets.Constructor)]
    public sealed class CoreIOCConstructorAttribute : Attribute
    {
    }
}
