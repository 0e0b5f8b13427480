// This file contains some [polyfills](https://en.wikipedia.org/wiki/Polyfill_(programming))
// to enable some .NET 8 features.
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace System.Runtime.CompilerServices
{
    /// <summary>
    ///   Indicates that a parameter captures the expression passed for another
    ///   parameter as a string.</summary>
    [ExcludeFromCodeCoverage]
    [AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false, Inherited = false)]
    internal sealed class CallerArgumentExpressionAttribute : Attribute
    {
        /// <summary>
        /// On the older target the compiler recognises this attribute by its full name, so the
        /// namespace and type name must match exactly; ParameterName must name another parameter of
        /// the same method.
        /// </summary>
        public CallerArgumentExpressionAttribute(string parameterName)
        {
            ParameterName = parameterName;
        }

        public string ParameterName { get; }
    }

    /// <summary>
    ///   Indicates the type is to be used as an interpolated string handler.</summary>
    [ExcludeFromCodeCoverage]
    [AttributeUsage(AttributeTargets.Struct | AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    internal sealed class InterpolatedStringHandlerAttribute : Attribute
    {
        /// <summary>
        /// The compiler lowers interpolated strings passed to a type marked with this attribute
        /// into calls on that type, so the type must provide the handler constructor and append
        /// methods.
        /// </summary>
        public InterpolatedStringHandlerAttribute() { }
    }

    /// <summary>
    ///   Indicates the method is to be marked as a module initializer method.
    ///   Such a method is called right before any of the other methods in the target assembly,
    ///   with the exception of any other method that is also marked with this attribute.</summary>
    [ExcludeFromCodeCoverage]
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    internal sealed class ModuleInitializerAttribute : Attribute
    {
        /// <summary>
        /// The marked method must be static, parameterless, return void and be reachable from the
        /// module; otherwise the compiler reports an error instead of running it.
        /// </summary>
        public ModuleInitializerAttribute() { }
    }

    /// <summary>
    ///   Indicates that a parameter requires a location (a variable reference) to be
    ///   provided by the caller, as used for <c>ref readonly</c> parameters.</summary>
    [ExcludeFromCodeCoverage]
    [AttributeUsage(AttributeTargets.Parameter, Inherited = false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal sealed class RequiresLocationAttribute : Attribute
    {
        /// <summary>
        /// Marked as never browsable because the compiler emits it itself for ref readonly
        /// parameters; code is not meant to apply it by hand.
        /// </summary>
        public RequiresLocationAttribute() { }
    }

    /// <summary>
    ///   Specifies the priority of a member in overload resolution.</summary>
    /// <remarks>
    ///   This attribute only affects overload resolution. Candidates specifying a higher
    ///   value take precedence over candidates specifying a lower value.</remarks>
    [ExcludeFromCodeCoverage]
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Constructor, AllowMultiple = false, Inherited = false)]
    internal sealed class OverloadResolutionPriorityAttribute : Attribute
    {
        /// <summary>
        /// The default priority is zero, so only members given a higher value win and a negative
        /// value makes a member lose to others of equal fit.
        /// </summary>
        public OverloadResolutionPriorityAttribute(int priority) => Priority = priority;

        public int Priority { get; }
    }

    /// <summary>
    ///   An attribute that mirrors <see cref="ParamArrayAttribute"/> for collections other than arrays.</summary>
    /// <remarks>
    ///   This attribute can only be applied to the last parameter of a method,
    ///   which must be a single-dimensional array, or any type that
    ///   <see href="https://github.com/dotnet/csharplang/blob/main/proposals/collection-expressions.md#construction">
    ///   supports collection expressions</see>.</remarks>
    [ExcludeFromCodeCoverage]
    [AttributeUsage(AttributeTargets.Parameter, Inherited = true, AllowMultiple = false)]
    internal sealed class ParamCollectionAttribute : Attribute
    {
        /// <summary>
        /// Inherited is true here unlike the other attributes, so an override keeps params
        /// collection behaviour from the base parameter.
        /// </summary>
        public ParamCollectionAttribute() { }
    }
}

namespace System.Diagnostics.CodeAnalysis
{
    /// <summary>
    ///   Specifies that <see langword="null"/> is allowed as an input, even if the
    ///   corresponding type disallows it.</summary>
    [ExcludeFromCodeCoverage]
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.Property, Inherited = false)]
    [DebuggerNonUserCode]
    internal sealed class AllowNullAttribute : Attribute
    {
        /// <summary>
        /// These nullable attributes are read only by the compiler's flow analysis; they change no
        /// runtime behaviour, which is why coverage is excluded.
        /// </summary>
        public AllowNullAttribute() { }
    }

    /// <summary>
    ///   Specifies that <see langword="null"/> is disallowed as an input, even if the
    ///   corresponding type allows it.</summary>
    [ExcludeFromCodeCoverage]
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.Property, Inherited = false)]
    [DebuggerNonUserCode]
    internal sealed class DisallowNullAttribute : Attribute
    {
        public DisallowNullAttribute() { }
    }

    /// <summary>
    ///   Specifies that an output may be <see langword="null"/>, even if the
    ///   corresponding type disallows it.</summary>
    [ExcludeFromCodeCoverage]
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.ReturnValue, Inherited = false)]
    [DebuggerNonUserCode]
    internal sealed class MaybeNullAttribute : Attribute
    {
        public MaybeNullAttribute() { }
    }

    /// <summary>
    ///   Specifies that an output will not be <see langword="null"/>, even if the
    ///   corresponding type allows it.</summary>
    [ExcludeFromCodeCoverage]
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.ReturnValue, Inherited = false)]
    [DebuggerNonUserCode]
    internal sealed class NotNullAttribute : Attribute
    {
        public NotNullAttribute() { }
    }

    /// <summary>
    ///   Specifies that a method doesn't return.</summary>
    [ExcludeFromCodeCoverage]
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    [DebuggerNonUserCode]
    internal sealed class DoesNotReturnAttribute : Attribute
    {
        /// <summary>
        /// Flow analysis treats code after a call to the marked method as unreachable, so the
        /// method must really throw or end the process.
        /// </summary>
        public DoesNotReturnAttribute() { }
    }

    /// <summary>
    ///   Specifies that the method will not return if the associated <see cref="Boolean"/>
    ///   parameter is passed the specified value.</summary>
    [ExcludeFromCodeCoverage]
    [AttributeUsage(AttributeTargets.Parameter, Inherited = false)]
    [DebuggerNonUserCode]
    internal sealed class DoesNotReturnIfAttribute : Attribute
    {
        /// <summary>
        /// When the argument equals ParameterValue the compiler assumes the call never returns, for
        /// example a guard marked true with a false condition.
        /// </summary>
        public DoesNotReturnIfAttribute(bool parameterValue)
        {
            ParameterValue = parameterValue;
        }

        public bool ParameterValue { get; }
    }

    /// <summary>
    ///   Specifies that when a method returns <see cref="MaybeNullWhenAttribute.ReturnValue"/>,
    ///   the parameter may be <see langword="null"/>, even if the corresponding type disallows it.</summary>
    [ExcludeFromCodeCoverage]
    [AttributeUsage(AttributeTargets.Parameter, Inherited = false)]
    [DebuggerNonUserCode]
    internal sealed class MaybeNullWhenAttribute : Attribute
    {
        /// <summary>
        /// Only the result matching ReturnValue carries the maybe-null state; for the other result
        /// the parameter keeps its declared nullability.
        /// </summary>
        public MaybeNullWhenAttribute(bool returnValue)
        {
            ReturnValue = returnValue;
        }

        public bool ReturnValue { get; }
    }

    /// <summary>
    ///   Specifies that when a method returns <see cref="NotNullWhenAttribute.ReturnValue"/>,
    ///   the parameter will not be <see langword="null"/>, even if the corresponding type allows it.</summary>
    [ExcludeFromCodeCoverage]
    [AttributeUsage(AttributeTargets.Parameter, Inherited = false)]
    [DebuggerNonUserCode]
    internal sealed class NotNullWhenAttribute : Attribute
    {
        public NotNullWhenAttribute(bool returnValue)
        {
            ReturnValue = returnValue;
        }

        public bool ReturnValue { get; }
    }

    /// <summary>
    ///   Specifies that the output will be non-<see langword="null"/> if the named
    ///   parameter is non-<see langword="null"/>.</summary>
    [ExcludeFromCodeCoverage]
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.ReturnValue, AllowMultiple = true, Inherited = false)]
    [DebuggerNonUserCode]
    internal sealed class NotNullIfNotNullAttribute : Attribute
    {
        /// <summary>
        /// AllowMultiple is true so one member may depend on several parameters; ParameterName is
        /// matched by name, which nameof keeps in step with renames.
        /// </summary>
        public NotNullIfNotNullAttribute(string parameterName)
        {
            ParameterName = parameterName;
        }

        public string ParameterName { get; }
    }

    /// <summary>
    ///   Specifies that a reference returned or passed by the attributed member
    ///   may escape its usual scope.</summary>
    [ExcludeFromCodeCoverage]
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
    internal sealed class UnscopedRefAttribute : Attribute
    {
        /// <summary>
        /// Lifts the default scoped restriction so a ref to this or a ref struct parameter may be
        /// returned, which the compiler otherwise rejects.
        /// </summary>
        public UnscopedRefAttribute() { }
    }

    /// <summary>
    ///   Specifies that the attributed member initializes every <see langword="required"/>
    ///   member in the containing class.</summary>
    [ExcludeFromCodeCoverage]
    [AttributeUsage(AttributeTargets.Constructor, AllowMultiple = false, Inherited = false)]
    internal sealed class SetsRequiredMembersAttribute : Attribute
    {
        /// <summary>
        /// Callers of the marked constructor are no longer forced to set required members in an
        /// initializer, so the constructor must set all of them itself.
        /// </summary>
        public SetsRequiredMembersAttribute() { }
    }

    /// <summary>
    ///   Specifies that passing a constant value to the argument is required to achieve best
    ///   performance. Developers have the opportunity to ignore this requirement and are
    ///   strongly encouraged to benchmark their code to make sure the arguments they use are
    ///   optimal for their performance requirements.</summary>
    /// <remarks>
    ///   The optional <see cref="Min"/> and <see cref="Max"/> values describe the range
    ///   within which the constant is expected.</remarks>
    [ExcludeFromCodeCoverage]
    [AttributeUsage(AttributeTargets.Parameter, Inherited = false)]
    internal sealed class ConstantExpectedAttribute : Attribute
    {
        /// <summary>
        /// Min and Max are object so one attribute fits any numeric parameter type; both stay null
        /// when no range is given.
        /// </summary>
        public object? Min { get; set; }
        public object? Max { get; set; }
    }
}
