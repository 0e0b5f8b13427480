/*
 * Defines a ladder of fluent comparer-selection steps for signals with up to sixteen parameters.
 * Each arity extends the one below it and adds a single ParameterNRequiresCustomEqualityComparer
 * method, so a step with N parameters offers methods for positions 1 through N plus the two
 * untyped UseCustomEqualityComparer overloads from the root. Every method returns TCurrentStep,
 * the concrete step type, so calls can be chained and repeated before moving on.
 */
using System;
using System.Collections.Generic;

namespace quatelor.Framework.Fluent
{
    /// <summary>
    /// Root of the ladder. The self-referencing constraint makes TCurrentStep the implementing step
    /// itself, so a call returns the same concrete type with its wider members still visible rather
    /// than this narrow base.
    /// </summary>
    public interface ICoreDispatcherSignalFactoryComparerSelectorBase<out TCurrentStep>
        where TCurrentStep : ICoreDispatcherSignalFactoryComparerSelectorBase<TCurrentStep>
    {
        /// <summary>
        /// Supplies comparers through a callback keyed by Type; the callback returns object, so
        /// whether it yields a fitting comparer is not checked at compile time and rests on the
        /// implementation.
        /// </summary>
        TCurrentStep UseCustomEqualityComparer(Func<Type, object> getCustomEqualityComparer);
        /// <summary>
        /// Same shape as the Type-keyed overload but keyed by int. A lambda whose body compiles for
        /// both key types, such as one returning null, makes the call ambiguous, so such callers
        /// need an explicitly typed lambda parameter.
        /// </summary>
        TCurrentStep UseCustomEqualityComparer(Func<int, object> getCustomEqualityComparer);
    }

    /// <summary>
    /// One-parameter level. Its constraint ties TCurrentStep to this level, so the returned step
    /// still exposes Parameter1RequiresCustomEqualityComparer.
    /// </summary>
    public interface ICoreDispatcherSignalFactoryComparerSelectorBase<out TCurrentStep, out TParameter1> : ICoreDispatcherSignalFactoryComparerSelectorBase<TCurrentStep> where TCurrentStep : ICoreDispatcherSignalFactoryComparerSelectorBase<TCurrentStep, TParameter1>
    {
        /// <summary>
        /// Sets a typed comparer for the first parameter. Declaring TParameter1 covariant is legal
        /// here because IEqualityComparer is contravariant in its type argument, and the
        /// method-parameter position flips that back to covariant.
        /// </summary>
        TCurrentStep Parameter1RequiresCustomEqualityComparer(IEqualityComparer<TParameter1> customEqualityComparer);
    }

    /// <summary>
    /// Two-parameter level, the widest one whose constraint names its own level; every wider level
    /// constrains TCurrentStep only to this one.
    /// </summary>
    public interface ICoreDispatcherSignalFactoryComparerSelectorBase<out TCurrentStep, out TParameter1, out TParameter2> : ICoreDispatcherSignalFactoryComparerSelectorBase<TCurrentStep, TParameter1> where TCurrentStep : ICoreDispatcherSignalFactoryComparerSelectorBase<TCurrentStep, TParameter1, TParameter2>
    {
        /// <summary>
        /// Typed comparer for the second parameter; chaining it with the first-parameter call works
        /// because both return TCurrentStep.
        /// </summary>
        TCurrentStep Parameter2RequiresCustomEqualityComparer(IEqualityComparer<TParameter2> customEqualityComparer);
    }

    /// <summary>
    /// Three-parameter level. Its constraint, like those of all wider levels, only requires
    /// TCurrentStep to implement the two-parameter level, which still satisfies the constraint of
    /// each base in the chain; methods for position three and up stay visible on a returned step
    /// only when the concrete step type implements the wider level.
    /// </summary>
    public interface ICoreDispatcherSignalFactoryComparerSelectorBase<out TCurrentStep, out TParameter1, out TParameter2, out TParameter3> : ICoreDispatcherSignalFactoryComparerSelectorBase<TCurrentStep, TParameter1, TParameter2> where TCurrentStep : ICoreDispatcherSignalFactoryComparerSelectorBase<TCurrentStep, TParameter1, TParameter2>
    {
        /// <summary>
        /// Typed comparer for the third parameter, usable alongside the inherited first- and
        /// second-parameter methods.
        /// </summary>
        TCurrentStep Parameter3RequiresCustomEqualityComparer(IEqualityComparer<TParameter3> customEqualityComparer);
    }

    /// <summary>
    /// Four-parameter level; from here each level only adds one typed parameter and its method on
    /// top of the previous level.
    /// </summary>
    public interface ICoreDispatcherSignalFactoryComparerSelectorBase<out TCurrentStep, out TParameter1, out TParameter2, out TParameter3, out TParameter4> : ICoreDispatcherSignalFactoryComparerSelectorBase<TCurrentStep, TParameter1, TParameter2, TParameter3> where TCurrentStep : ICoreDispatcherSignalFactoryComparerSelectorBase<TCurrentStep, TParameter1, TParameter2>
    {
        /// <summary>
        /// Typed comparer for the fourth parameter; returns the same concrete step for further
        /// chaining.
        /// </summary>
        TCurrentStep Parameter4RequiresCustomEqualityComparer(IEqualityComparer<TParameter4> customEqualityComparer);
    }

    /// <summary>
    /// Five-parameter level, built the same way on the four-parameter one.
    /// </summary>
    public interface ICoreDispatcherSignalFactoryComparerSelectorBase<out TCurrentStep, out TParameter1, out TParameter2, out TParameter3, out TParameter4, out TParameter5> : ICoreDispatcherSignalFactoryComparerSelectorBase<TCurrentStep, TParameter1, TParameter2, TParameter3, TParameter4> where TCurrentStep : ICoreDispatcherSignalFactoryComparerSelectorBase<TCurrentStep, TParameter1, TParameter2>
    {
        /// <summary>
        /// Typed comparer for the fifth parameter.
        /// </summary>
        TCurrentStep Parameter5RequiresCustomEqualityComparer(IEqualityComparer<TParameter5> customEqualityComparer);
    }

    /// <summary>
    /// Six-parameter level. Every type parameter at every level is declared out, so a step over
    /// derived parameter types can be used where one over base types is expected.
    /// </summary>
    public interface ICoreDispatcherSignalFactoryComparerSelectorBase<out TCurrentStep, out TParameter1, out TParameter2, out TParameter3, out TParameter4, out TParameter5, out TParameter6> : ICoreDispatcherSignalFactoryComparerSelectorBase<TCurrentStep, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5> where TCurrentStep : ICoreDispatcherSignalFactoryComparerSelectorBase<TCurrentStep, TParameter1, TParameter2>
    {
        /// <summary>
        /// Typed comparer for the sixth parameter; for reference types a comparer for a base type
        /// of TParameter6 is also accepted through contravariance.
        /// </summary>
        TCurrentStep Parameter6RequiresCustomEqualityComparer(IEqualityComparer<TParameter6> customEqualityComparer);
    }

    /// <summary>
    /// Seven-parameter level, extending the six-parameter one.
    /// </summary>
    public interface ICoreDispatcherSignalFactoryComparerSelectorBase<out TCurrentStep, out TParameter1, out TParameter2, out TParameter3, out TParameter4, out TParameter5, out TParameter6, out TParameter7> : ICoreDispatcherSignalFactoryComparerSelectorBase<TCurrentStep, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6> where TCurrentStep : ICoreDispatcherSignalFactoryComparerSelectorBase<TCurrentStep, TParameter1, TParameter2>
    {
        /// <summary>
        /// Typed comparer for the seventh parameter.
        /// </summary>
        TCurrentStep Parameter7RequiresCustomEqualityComparer(IEqualityComparer<TParameter7> customEqualityComparer);
    }

    /// <summary>
    /// Eight-parameter level, extending the seven-parameter one.
    /// </summary>
    public interface ICoreDispatcherSignalFactoryComparerSelectorBase<out TCurrentStep, out TParameter1, out TParameter2, out TParameter3, out TParameter4, out TParameter5, out TParameter6, out TParameter7, out TParameter8> : ICoreDispatcherSignalFactoryComparerSelectorBase<TCurrentStep, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7> where TCurrentStep : ICoreDispatcherSignalFactoryComparerSelectorBase<TCurrentStep, TParameter1, TParameter2>
    {
        /// <summary>
        /// Typed comparer for the eighth parameter.
        /// </summary>
        TCurrentStep Parameter8RequiresCustomEqualityComparer(IEqualityComparer<TParameter8> customEqualityComparer);
    }

    /// <summary>
    /// Nine-parameter level, extending the eight-parameter one.
    /// </summary>
    public interface ICoreDispatcherSignalFactoryComparerSelectorBase<out TCurrentStep, out TParameter1, out TParameter2, out TParameter3, out TParameter4, out TParameter5, out TParameter6, out TParameter7, out TParameter8, out TParameter9> : ICoreDispatcherSignalFactoryComparerSelectorBase<TCurrentStep, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8> where TCurrentStep : ICoreDispatcherSignalFactoryComparerSelectorBase<TCurrentStep, TParameter1, TParameter2>
    {
        /// <summary>
        /// Typed comparer for the ninth parameter.
        /// </summary>
        TCurrentStep Parameter9RequiresCustomEqualityComparer(IEqualityComparer<TParameter9> customEqualityComparer);
    }

    /// <summary>
    /// Ten-parameter level, extending the nine-parameter one.
    /// </summary>
    public interface ICoreDispatcherSignalFactoryComparerSelectorBase<out TCurrentStep, out TParameter1, out TParameter2, out TParameter3, out TParameter4, out TParameter5, out TParameter6, out TParameter7, out TParameter8, out TParameter9, out TParameter10> : ICoreDispatcherSignalFactoryComparerSelectorBase<TCurrentStep, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9> where TCurrentStep : ICoreDispatcherSignalFactoryComparerSelectorBase<TCurrentStep, TParameter1, TParameter2>
    {
        /// <summary>
        /// Typed comparer for the tenth parameter.
        /// </summary>
        TCurrentStep Parameter10RequiresCustomEqualityComparer(IEqualityComparer<TParameter10> customEqualityComparer);
    }

    /// <summary>
    /// Eleven-parameter level, extending the ten-parameter one.
    /// </summary>
    public interface ICoreDispatcherSignalFactoryComparerSelectorBase<out TCurrentStep, out TParameter1, out TParameter2, out TParameter3, out TParameter4, out TParameter5, out TParameter6, out TParameter7, out TParameter8, out TParameter9, out TParameter10, out TParameter11> : ICoreDispatcherSignalFactoryComparerSelectorBase<TCurrentStep, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10> where TCurrentStep : ICoreDispatcherSignalFactoryComparerSelectorBase<TCurrentStep, TParameter1, TParameter2>
    {
        /// <summary>
        /// Typed comparer for the eleventh parameter.
        /// </summary>
        TCurrentStep Parameter11RequiresCustomEqualityComparer(IEqualityComparer<TParameter11> customEqualityComparer);
    }

    /// <summary>
    /// Twelve-parameter level, extending the eleven-parameter one.
    /// </summary>
    public interface ICoreDispatcherSignalFactoryComparerSelectorBase<out TCurrentStep, out TParameter1, out TParameter2, out TParameter3, out TParameter4, out TParameter5, out TParameter6, out TParameter7, out TParameter8, out TParameter9, out TParameter10, out TParameter11, out TParameter12> : ICoreDispatcherSignalFactoryComparerSelectorBase<TCurrentStep, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11> where TCurrentStep : ICoreDispatcherSignalFactoryComparerSelectorBase<TCurrentStep, TParameter1, TParameter2>
    {
        /// <summary>
        /// Typed comparer for the twelfth parameter.
        /// </summary>
        TCurrentStep Parameter12RequiresCustomEqualityComparer(IEqualityComparer<TParameter12> customEqualityComparer);
    }

    /// <summary>
    /// Thirteen-parameter level, extending the twelve-parameter one.
    /// </summary>
    public interface ICoreDispatcherSignalFactoryComparerSelectorBase<out TCurrentStep, out TParameter1, out TParameter2, out TParameter3, out TParameter4, out TParameter5, out TParameter6, out TParameter7, out TParameter8, out TParameter9, out TParameter10, out TParameter11, out TParameter12, out TParameter13> : ICoreDispatcherSignalFactoryComparerSelectorBase<TCurrentStep, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12> where TCurrentStep : ICoreDispatcherSignalFactoryComparerSelectorBase<TCurrentStep, TParameter1, TParameter2>
    {
        /// <summary>
        /// Typed comparer for the thirteenth parameter.
        /// </summary>
        TCurrentStep Parameter13RequiresCustomEqualityComparer(IEqualityComparer<TParameter13> customEqualityComparer);
    }

    /// <summary>
    /// Fourteen-parameter level, extending the thirteen-parameter one.
    /// </summary>
    public interface ICoreDispatcherSignalFactoryComparerSelectorBase<out TCurrentStep, out TParameter1, out TParameter2, out TParameter3, out TParameter4, out TParameter5, out TParameter6, out TParameter7, out TParameter8, out TParameter9, out TParameter10, out TParameter11, out TParameter12, out TParameter13, out TParameter14> : ICoreDispatcherSignalFactoryComparerSelectorBase<TCurrentStep, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13> where TCurrentStep : ICoreDispatcherSignalFactoryComparerSelectorBase<TCurrentStep, TParameter1, TParameter2>
    {
        /// <summary>
        /// Typed comparer for the fourteenth parameter.
        /// </summary>
        TCurrentStep Parameter14RequiresCustomEqualityComparer(IEqualityComparer<TParameter14> customEqualityComparer);
    }

    /// <summary>
    /// Fifteen-parameter level, extending the fourteen-parameter one.
    /// </summary>
    public interface ICoreDispatcherSignalFactoryComparerSelectorBase<out TCurrentStep, out TParameter1, out TParameter2, out TParameter3, out TParameter4, out TParameter5, out TParameter6, out TParameter7, out TParameter8, out TParameter9, out TParameter10, out TParameter11, out TParameter12, out TParameter13, out TParameter14, out TParameter15> : ICoreDispatcherSignalFactoryComparerSelectorBase<TCurrentStep, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14> where TCurrentStep : ICoreDispatcherSignalFactoryComparerSelectorBase<TCurrentStep, TParameter1, TParameter2>
    {
        /// <summary>
        /// Typed comparer for the fifteenth parameter.
        /// </summary>
        TCurrentStep Parameter15RequiresCustomEqualityComparer(IEqualityComparer<TParameter15> customEqualityComparer);
    }

    /// <summary>
    /// Widest level, with sixteen parameters; signals with more parameters have no matching
    /// comparer step in this ladder.
    /// </summary>
    public interface ICoreDispatcherSignalFactoryComparerSelectorBase<out TCurrentStep, out TParameter1, out TParameter2, out TParameter3, out TParameter4, out TParameter5, out TParameter6, out TParameter7, out TParameter8, out TParameter9, out TParameter10, out TParameter11, out TParameter12, out TParameter13, out TParameter14, out TParameter15, out TParameter16> : ICoreDispatcherSignalFactoryComparerSelectorBase<TCurrentStep, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11, TParameter12, TParameter13, TParameter14, TParameter15> where TCurrentStep : ICoreDispatcherSignalFactoryComparerSelectorBase<TCurrentStep, TParameter1, TParameter2>
    {
        /// <summary>
        /// Typed comparer for the sixteenth and last parameter position.
        /// </summary>
        TCurrentStep Parameter16RequiresCustomEqualityComparer(IEqualityComparer<TParameter16> customEqualityComparer);
    }
}
