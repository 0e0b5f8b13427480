/*
 * Gives the signal factory's action selector a synchronous and an asynchronous entry point for
 * handlers of two to eleven arguments, all built the same way. Each call makes one pool of
 * editable argument records of the matching arity. It wraps a lambda that builds a
 * CoreDispatcherSignal from a signal cache and a nullable coalesce mode, and returns a new
 * ComparerSelector holding the owner, that lambda and the chosen mode. No signal exists until the
 * selector invokes the lambda, which then passes it the selector's _dispatcher, the owner's lock
 * factory, the cache, the shared pool and the caller's invocator.
 */
using quatelor.Framework.Enums;
using quatelor.Framework.Fluent;
using quatelor.Framework.Helpers;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components;

/// <summary>
/// Implements the <see cref="ICoreDispatcherSignalFactory"/>.
/// </summary>
public sealed partial class CoreDispatcherSignalFactory : ICoreDispatcherSignalFactory,
    ICoreDispatcherSignalFactoryInitiator
{
    private sealed partial class ActionSelector : ICoreDispatcherSignalFactoryActionSelector
    {
        #region CoreEditableTuple<> (2 Parameters)

        /// <summary>
        /// Builds the fluent step for an asynchronous handler that takes two arguments. No signal
        /// exists yet when this returns; the caller gets a comparer selector, and the signal is
        /// built later from the factory lambda below. The default coalesce mode is OnlyCurrent when
        /// the caller gives none.
        /// </summary>
        public ICoreDispatcherSignalFactoryActionAsyncInvocator<TParameter1, TParameter2> AsAsync<TParameter1,
            TParameter2>(
            CoreDispatcherSignalAsyncInvocator<TParameter1, TParameter2> invocator,
            eCoreDispatcherCoalesceMode coalesceMode = eCoreDispatcherCoalesceMode.OnlyCurrent)
        {
            // One pool is made per AsAsync call and captured by the lambda, so every signal that
            // this selector builds shares the same pool of argument records. Moving this line
            // inside the lambda would give each signal its own pool instead.
            ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2>> tupleInstancePool =
                new CoreInstancePool<CoreEditableTuple<TParameter1, TParameter2>>();
            // The lambda's coalesceMode parameter hides the method argument of the same name. The
            // signal gets whatever nullable value ComparerSelector passes in, not this method's
            // argument directly. The method argument reaches ComparerSelector through the second
            // parameter.
            return CreateComparerSelector((signalCache, coalesceMode) => new CoreDispatcherSignal<TParameter1,
                    TParameter2>(_dispatcher, _owner._lockFactory, signalCache, tupleInstancePool, invocator,
                    coalesceMode),
                coalesceMode);

            // This local function pins the generic arguments of ComparerSelector in one place, so
            // the lambda above can be written without naming the signal interface type again. It
            // captures nothing beyond _owner.
            ComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2>, TParameter1, TParameter2>
                CreateComparerSelector(
                    Func<CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2>>,
                        eCoreDispatcherCoalesceMode?,
                        ICoreDispatcherSignal<TParameter1, TParameter2>> createDispatcherSignal,
                    eCoreDispatcherCoalesceMode coalesceMode)
            {
                // The selector keeps _owner so the signal can later reach the owner's shared
                // state. The lock factory is one such piece, read through _owner._lockFactory,
                // which this nested class can access even though it is private.
                return new ComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2>, TParameter1,
                    TParameter2>(_owner, createDispatcherSignal, coalesceMode);
            }
        }

        /// <summary>
        /// Builds the fluent step for a plain (synchronous) handler that takes two arguments. It
        /// mirrors AsAsync in every way except the invocator delegate type. A change to one of the
        /// two should be made in the other as well.
        /// </summary>
        public ICoreDispatcherSignalFactoryActionInvocator<TParameter1, TParameter2> As<TParameter1, TParameter2>(
            CoreDispatcherSignalInvocator<TParameter1, TParameter2> invocator,
            eCoreDispatcherCoalesceMode coalesceMode = eCoreDispatcherCoalesceMode.OnlyCurrent)
        {
            // As in AsAsync, the pool is created once for each call and shared by all signals that
            // the returned selector creates.
            ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2>> tupleInstancePool =
                new CoreInstancePool<CoreEditableTuple<TParameter1, TParameter2>>();
            // The inner coalesceMode hides the outer one. It is the nullable value supplied by
            // ComparerSelector when it builds the signal.
            return CreateComparerSelector((signalCache, coalesceMode) => new CoreDispatcherSignal<TParameter1,
                TParameter2>(_dispatcher, _owner._lockFactory, signalCache, tupleInstancePool, invocator,
                coalesceMode), coalesceMode);

            // This local function only fixes the generic arguments. It is the same as the one in
            // AsAsync but lives in its own method scope.
            ComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2>, TParameter1, TParameter2>
                CreateComparerSelector(
                    Func<CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2>>,
                        eCoreDispatcherCoalesceMode?,
                        ICoreDispatcherSignal<TParameter1, TParameter2>> createDispatcherSignal,
                    eCoreDispatcherCoalesceMode coalesceMode)
            {
                // As and AsAsync both return this same ComparerSelector type, and each enclosing
                // method hands it back as its declared interface, sync in one and async in the
                // other. C# allows no user-defined conversion to an interface, so ComparerSelector
                // of this arity must implement both ICoreDispatcherSignalFactoryActionInvocator
                // and ICoreDispatcherSignalFactoryActionAsyncInvocator, directly or through a
                // base. Removing either interface from it makes one of the two methods fail to
                // compile.
                return new ComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2>, TParameter1,
                    TParameter2>(_owner, createDispatcherSignal, coalesceMode);
            }
        }

        #endregion

        #region CoreEditableTuple<> (3 Parameters)

        /// <summary>
        /// Three-argument asynchronous form. Its pooling, the deferred signal creation and the
        /// coalesce default all follow the two-argument version.
        /// </summary>
        public ICoreDispatcherSignalFactoryActionAsyncInvocator<TParameter1, TParameter2, TParameter3> AsAsync<
            TParameter1, TParameter2, TParameter3>(
            CoreDispatcherSignalAsyncInvocator<TParameter1, TParameter2, TParameter3> invocator,
            eCoreDispatcherCoalesceMode coalesceMode = eCoreDispatcherCoalesceMode.OnlyCurrent)
        {
            // The pool is shared by all signals made from this selector, because the lambda
            // captures it rather than creating one per signal.
            ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3>> tupleInstancePool =
                new CoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3>>();
            // The lambda's nullable coalesceMode hides the method argument. The outer value is
            // passed on separately to ComparerSelector.
            return CreateComparerSelector((signalCache, coalesceMode) =>
                new CoreDispatcherSignal<TParameter1, TParameter2, TParameter3>(_dispatcher, _owner._lockFactory,
                    signalCache, tupleInstancePool, invocator, coalesceMode), coalesceMode);

            // A local function is in scope throughout its enclosing method body, so the return
            // statement above can call it even though it is declared below. It reads _owner, an
            // instance field, so it cannot be marked static. The pool and the invocator are not
            // touched here. They reach the signal only through the lambda passed in as
            // createDispatcherSignal.
            ComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3>, TParameter1, TParameter2,
                TParameter3> CreateComparerSelector(
                Func<CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3>>,
                    eCoreDispatcherCoalesceMode?,
                    ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3>> createDispatcherSignal,
                eCoreDispatcherCoalesceMode coalesceMode)
            {
                // For three handler arguments ComparerSelector takes four type arguments: the
                // signal interface first, then TParameter1 to TParameter3 in the handler's order.
                // CoreEditableTuple in the Func and the pool above must list the three types in
                // that same order. Swapping two of them in only one place changes the tuple type,
                // and the lambda then no longer matches the Func, which the compiler reports.
                return new ComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3>,
                    TParameter1, TParameter2, TParameter3>(_owner, createDispatcherSignal, coalesceMode);
            }
        }

        /// <summary>
        /// Three-argument synchronous form. It mirrors the asynchronous overload above it.
        /// </summary>
        public ICoreDispatcherSignalFactoryActionInvocator<TParameter1, TParameter2, TParameter3> As<TParameter1,
            TParameter2, TParameter3>(
            CoreDispatcherSignalInvocator<TParameter1, TParameter2, TParameter3> invocator,
            eCoreDispatcherCoalesceMode coalesceMode = eCoreDispatcherCoalesceMode.OnlyCurrent)
        {
            // One pool is made per As call and is reused by every signal built from the returned
            // selector.
            ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3>> tupleInstancePool =
                new CoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3>>();
            // The inner coalesceMode comes from ComparerSelector, not from this method's argument.
            return CreateComparerSelector((signalCache, coalesceMode) =>
                new CoreDispatcherSignal<TParameter1, TParameter2, TParameter3>(_dispatcher, _owner._lockFactory,
                    signalCache, tupleInstancePool, invocator, coalesceMode), coalesceMode);

            // Because createDispatcherSignal has a declared type here, the lambda in As needs no
            // parameter types. signalCache is inferred as the cache of three-argument records, and
            // coalesceMode as the nullable enum. The lambda body returns the concrete
            // CoreDispatcherSignal, which has to convert to the three-parameter signal interface
            // named as the Func's result type, or the lambda does not compile.
            ComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3>, TParameter1, TParameter2,
                TParameter3> CreateComparerSelector(
                Func<CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3>>,
                    eCoreDispatcherCoalesceMode?,
                    ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3>> createDispatcherSignal,
                eCoreDispatcherCoalesceMode coalesceMode)
            {
                // The mode given to the selector here is the plain, non-nullable enum, so the
                // selector starts with a definite value. That value is OnlyCurrent when the caller
                // of As omits it. A null mode can appear only in what the selector itself later
                // feeds to the factory, never in this argument.
                return new ComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3>,
                    TParameter1, TParameter2, TParameter3>(_owner, createDispatcherSignal, coalesceMode);
            }
        }

        #endregion

        #region CoreEditableTuple<> (4 Parameters)

        /// <summary>
        /// Four-argument asynchronous form. It follows the same pattern: a pool per call, a signal
        /// built later by the lambda, and OnlyCurrent by default.
        /// </summary>
        public ICoreDispatcherSignalFactoryActionAsyncInvocator<TParameter1, TParameter2, TParameter3, TParameter4> AsAsync<
            TParameter1, TParameter2, TParameter3, TParameter4>(
            CoreDispatcherSignalAsyncInvocator<TParameter1, TParameter2, TParameter3, TParameter4> invocator,
            eCoreDispatcherCoalesceMode coalesceMode = eCoreDispatcherCoalesceMode.OnlyCurrent)
        {
            // The pool is captured by the lambda below, so all signals from this selector draw on
            // the same records.
            ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4>>
                tupleInstancePool =
                    new CoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4>>();
            // The lambda parameter coalesceMode hides the outer argument, and its nullable value
            // is decided by the caller of the factory.
            return CreateComparerSelector((signalCache, coalesceMode) =>
                new CoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4>(_dispatcher,
                    _owner._lockFactory, signalCache, tupleInstancePool, invocator, coalesceMode), coalesceMode);

            // C# writes the OnlyCurrent default of the enclosing method into each caller's
            // compiled call. Code already built against AsAsync keeps the old default if the
            // default here changes, until that code is rebuilt. The value then arrives in this
            // function's own coalesceMode parameter, which hides the outer parameter of the same
            // name inside this body.
            ComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4>, TParameter1,
                TParameter2, TParameter3, TParameter4> CreateComparerSelector(
                Func<CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4>>,
                    eCoreDispatcherCoalesceMode?,
                    ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4>> createDispatcherSignal,
                eCoreDispatcherCoalesceMode coalesceMode)
            {
                // The selector stores the factory and builds no signal here. The lambda captures
                // this, not copies of the fields, so _dispatcher and _owner._lockFactory are read
                // when the factory runs. A signal therefore gets the values those fields hold at
                // that moment, not the values they held when AsAsync was called.
                return new ComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4>,
                    TParameter1, TParameter2, TParameter3, TParameter4>(_owner, createDispatcherSignal, coalesceMode);
            }
        }

        /// <summary>
        /// Four-argument synchronous form, the mirror of the overload above.
        /// </summary>
        public ICoreDispatcherSignalFactoryActionInvocator<TParameter1, TParameter2, TParameter3, TParameter4> As<
            TParameter1, TParameter2, TParameter3, TParameter4>(
            CoreDispatcherSignalInvocator<TParameter1, TParameter2, TParameter3, TParameter4> invocator,
            eCoreDispatcherCoalesceMode coalesceMode = eCoreDispatcherCoalesceMode.OnlyCurrent)
        {
            // This pool is shared across every signal that the returned selector creates.
            ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4>>
                tupleInstancePool =
                    new CoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4>>();
            // The nullable coalesceMode here is the one ComparerSelector supplies when it builds
            // the signal.
            return CreateComparerSelector((signalCache, coalesceMode) =>
                new CoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4>(_dispatcher,
                    _owner._lockFactory, signalCache, tupleInstancePool, invocator, coalesceMode), coalesceMode);

            // This declaration matches the one in the four-argument AsAsync word for word. The two
            // methods differ only in their declared return type, and the interface the caller sees
            // is chosen by the conversion at the return statement, not here. Local functions are
            // visible only inside their own method, so sharing one copy between As and AsAsync
            // would mean making it a member of ActionSelector.
            ComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4>, TParameter1,
                TParameter2, TParameter3, TParameter4> CreateComparerSelector(
                Func<CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4>>,
                    eCoreDispatcherCoalesceMode?,
                    ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4>> createDispatcherSignal,
                eCoreDispatcherCoalesceMode coalesceMode)
            {
                // The returned selector keeps the factory delegate. Through that delegate's
                // closure it also keeps the pool, the invocator and this ActionSelector, so all of
                // them stay reachable while the selector holds the delegate. With four handler
                // arguments the selector has five type arguments: the signal interface, then
                // TParameter1 to TParameter4.
                return new ComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4>,
                    TParameter1, TParameter2, TParameter3, TParameter4>(_owner, createDispatcherSignal, coalesceMode);
            }
        }

        #endregion

        #region CoreEditableTuple<> (5 Parameters)

        /// <summary>
        /// Five-argument asynchronous form. It uses the same construction as the smaller overloads.
        /// </summary>
        public ICoreDispatcherSignalFactoryActionAsyncInvocator<TParameter1, TParameter2, TParameter3, TParameter4,
            TParameter5> AsAsync<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>(
            CoreDispatcherSignalAsyncInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>
                invocator,
            eCoreDispatcherCoalesceMode coalesceMode = eCoreDispatcherCoalesceMode.OnlyCurrent)
        {
            // One pool is made per call and captured, so signals from this selector share argument
            // records.
            ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>>
                tupleInstancePool =
                    new CoreInstancePool<
                        CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>>();
            // The inner coalesceMode hides the method argument. The outer value is handed to
            // ComparerSelector as the second argument.
            return CreateComparerSelector((signalCache, coalesceMode) =>
                    new CoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>(
                        _dispatcher, _owner._lockFactory, signalCache,
                        tupleInstancePool, invocator, coalesceMode),
                coalesceMode);

            // The lambda that calls through this Func passes the signal constructor its arguments
            // in a fixed order: dispatcher, lock factory, cache, pool, invocator, mode. The file
            // holds twenty such lambdas, one in each As and AsAsync for arities two to eleven.
            // Each builds its signal directly, so a change to the constructor's parameters has to
            // be repeated in all twenty.
            ComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>,
                TParameter1, TParameter2, TParameter3, TParameter4, TParameter5> CreateComparerSelector(
                Func<CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4,
                        TParameter5>>,
                    eCoreDispatcherCoalesceMode?,
                    ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>>
                    createDispatcherSignal,
                eCoreDispatcherCoalesceMode coalesceMode)
            {
                // Nothing is cached on ActionSelector. Calling AsAsync twice with the same
                // five-argument invocator gives two selectors, each with its own pool, and no
                // argument records pass between them. The unit that shares records across its
                // signals is the single selector returned by one call.
                return new ComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4,
                        TParameter5>, TParameter1, TParameter2,
                    TParameter3, TParameter4, TParameter5>(_owner, createDispatcherSignal, coalesceMode);
            }
        }

        /// <summary>
        /// Five-argument synchronous form, the mirror of the asynchronous overload.
        /// </summary>
        public ICoreDispatcherSignalFactoryActionInvocator<TParameter1, TParameter2, TParameter3, TParameter4,
            TParameter5> As<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>(
            CoreDispatcherSignalInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5> invocator,
            eCoreDispatcherCoalesceMode coalesceMode = eCoreDispatcherCoalesceMode.OnlyCurrent)
        {
            // This pool is shared by all signals built from the returned selector.
            ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>>
                tupleInstancePool =
                    new CoreInstancePool<
                        CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>>();
            // The lambda receives its nullable coalesce mode from ComparerSelector.
            return CreateComparerSelector((signalCache, coalesceMode) =>
                new CoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>(_dispatcher,
                    _owner._lockFactory, signalCache, tupleInstancePool, invocator, coalesceMode), coalesceMode);

            // No argument of As is checked before this point. The invocator and the mode reach the
            // selector unchanged, and the invocator is first used when the lambda hands it to the
            // signal constructor. The selector's constructor takes the owner first, then the
            // factory, then the mode, the order used in the return below.
            ComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>,
                TParameter1, TParameter2, TParameter3, TParameter4, TParameter5> CreateComparerSelector(
                Func<CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4,
                        TParameter5>>,
                    eCoreDispatcherCoalesceMode?,
                    ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>>
                    createDispatcherSignal,
                eCoreDispatcherCoalesceMode coalesceMode)
            {
                // This builds six type arguments: the five-parameter signal interface, then
                // TParameter1 to TParameter5. The local function cannot be static because _owner
                // belongs to the ActionSelector instance. Every other value it needs comes in as a
                // parameter, so the return statement above shows everything that reaches the
                // selector.
                return new ComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4,
                        TParameter5>, TParameter1, TParameter2,
                    TParameter3, TParameter4, TParameter5>(_owner, createDispatcherSignal, coalesceMode);
            }
        }

        #endregion

        #region CoreEditableTuple<> (6 Parameters)

        /// <summary>
        /// Six-argument asynchronous form. Pooling and deferred creation match the other overloads.
        /// </summary>
        public ICoreDispatcherSignalFactoryActionAsyncInvocator<TParameter1, TParameter2, TParameter3, TParameter4,
            TParameter5, TParameter6>
            AsAsync<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6>(
                CoreDispatcherSignalAsyncInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                    TParameter6>
                    invocator,
                eCoreDispatcherCoalesceMode coalesceMode = eCoreDispatcherCoalesceMode.OnlyCurrent)
        {
            // The captured pool is reused by every signal this selector produces.
            ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                TParameter6>> tupleInstancePool =
                new CoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                    TParameter6>>();
            // The lambda's coalesceMode hides the outer argument of the same name.
            return CreateComparerSelector(
                (signalCache, coalesceMode) =>
                    new CoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                        TParameter6>(
                        _dispatcher, _owner._lockFactory, signalCache,
                        tupleInstancePool, invocator, coalesceMode),
                coalesceMode);

            // The cache type in the first Func parameter and the pool created above are both built
            // over CoreEditableTuple of the same six types. The lambda hands both to one signal
            // constructor, so each signal gets a cache and a pool for the same record type.
            // Keeping that tuple type written identically in both places is what keeps them in
            // step.
            ComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                    TParameter6>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6>
                CreateComparerSelector(
                    Func<CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3,
                            TParameter4, TParameter5, TParameter6>>,
                        eCoreDispatcherCoalesceMode?,
                        ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                            TParameter6>>
                        createDispatcherSignal,
                    eCoreDispatcherCoalesceMode coalesceMode)
            {
                // For six handler arguments the selector gets seven type arguments. The conversion
                // of this ComparerSelector to the async invocator interface happens at the return
                // in AsAsync. If the selector's interfaces and this method's declared return type
                // ever disagree, the compiler reports it there, not in this local function.
                return new ComparerSelector<
                    ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6>,
                    TParameter1, TParameter2, TParameter3,
                    TParameter4, TParameter5, TParameter6>(_owner, createDispatcherSignal, coalesceMode);
            }
        }

        /// <summary>
        /// Six-argument synchronous form, the mirror of the overload above.
        /// </summary>
        public ICoreDispatcherSignalFactoryActionInvocator<TParameter1, TParameter2, TParameter3, TParameter4,
            TParameter5, TParameter6> As<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6>(
            CoreDispatcherSignalInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6>
                invocator,
            eCoreDispatcherCoalesceMode coalesceMode = eCoreDispatcherCoalesceMode.OnlyCurrent)
        {
            // One pool per call, shared by the selector's signals.
            ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                TParameter6>> tupleInstancePool =
                new CoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                    TParameter6>>();
            // The inner nullable coalesceMode is supplied when ComparerSelector invokes the
            // factory.
            return CreateComparerSelector(
                (signalCache, coalesceMode) =>
                    new CoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                        TParameter6>(_dispatcher, _owner._lockFactory,
                        signalCache, tupleInstancePool, invocator, coalesceMode), coalesceMode);

            // The lambda in As leaves its parameters untyped, and the compiler takes their types
            // from this Func. signalCache becomes a cache of six-argument records, and
            // coalesceMode becomes the nullable enum. The lambda's result, a concrete
            // CoreDispatcherSignal, has to convert to the six-parameter signal interface, or the
            // call above does not compile.
            ComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                    TParameter6>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6>
                CreateComparerSelector(
                    Func<CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3,
                            TParameter4, TParameter5, TParameter6>>,
                        eCoreDispatcherCoalesceMode?,
                        ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                            TParameter6>>
                        createDispatcherSignal,
                    eCoreDispatcherCoalesceMode coalesceMode)
            {
                // The mode passed here cannot be null, since the parameter is the plain enum, and
                // a caller who omits it gets OnlyCurrent. The nullable form exists only in the
                // Func's second parameter, that is, in what the selector later feeds the factory.
                return new ComparerSelector<
                    ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6>,
                    TParameter1, TParameter2, TParameter3,
                    TParameter4, TParameter5, TParameter6>(_owner, createDispatcherSignal, coalesceMode);
            }
        }

        #endregion

        #region CoreEditableTuple<> (7 Parameters)

        /// <summary>
        /// Seven-argument asynchronous form, following the same pattern as the smaller overloads.
        /// </summary>
        public ICoreDispatcherSignalFactoryActionAsyncInvocator<TParameter1, TParameter2, TParameter3, TParameter4,
            TParameter5, TParameter6, TParameter7> AsAsync<TParameter1, TParameter2, TParameter3, TParameter4,
            TParameter5, TParameter6, TParameter7>(
            CoreDispatcherSignalAsyncInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                TParameter6, TParameter7>
                invocator,
            eCoreDispatcherCoalesceMode coalesceMode = eCoreDispatcherCoalesceMode.OnlyCurrent)
        {
            // The pool is captured so that all signals from this selector share argument records.
            ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                TParameter6, TParameter7>> tupleInstancePool =
                new CoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                    TParameter6, TParameter7>>();
            // The lambda parameter hides the outer coalesceMode. The outer value goes to
            // ComparerSelector separately.
            return CreateComparerSelector((
                    signalCache, coalesceMode) =>
                new CoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6,
                    TParameter7>(
                    _dispatcher, _owner._lockFactory, signalCache,
                    tupleInstancePool, invocator, coalesceMode), coalesceMode);

            // This function is declared after the return statement yet called by it, which C#
            // permits because a local function is visible in its whole enclosing block. It takes
            // coalesceMode as its own parameter instead of capturing the outer one. The value
            // handed to the selector is therefore exactly the argument written at the call above.
            ComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                    TParameter6, TParameter7>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                TParameter6, TParameter7> CreateComparerSelector(
                Func<CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4,
                        TParameter5, TParameter6, TParameter7>>, eCoreDispatcherCoalesceMode?,
                    ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6,
                        TParameter7>>
                    createDispatcherSignal,
                eCoreDispatcherCoalesceMode coalesceMode)
            {
                // This builds eight type arguments: the seven-parameter signal interface, then
                // TParameter1 to TParameter7 in the order of the invocator's delegate type. The
                // selector gets the owner, the factory and the mode. The invocator and the pool
                // are not given to it directly, only inside the factory's closure.
                return new ComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4,
                        TParameter5, TParameter6, TParameter7>, TParameter1, TParameter2,
                    TParameter3, TParameter4, TParameter5, TParameter6, TParameter7>(_owner, createDispatcherSignal,
                    coalesceMode);
            }
        }

        /// <summary>
        /// Seven-argument synchronous form, the mirror of the asynchronous overload.
        /// </summary>
        public ICoreDispatcherSignalFactoryActionInvocator<TParameter1, TParameter2, TParameter3, TParameter4,
            TParameter5, TParameter6, TParameter7> As<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
            TParameter6, TParameter7>(
            CoreDispatcherSignalInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6,
                TParameter7> invocator,
            eCoreDispatcherCoalesceMode coalesceMode = eCoreDispatcherCoalesceMode.OnlyCurrent)
        {
            // This pool is shared across the signals created by the returned selector.
            ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                TParameter6, TParameter7>> tupleInstancePool =
                new CoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                    TParameter6, TParameter7>>();
            // The nullable coalesceMode is the value that ComparerSelector passes in.
            return CreateComparerSelector((
                    signalCache, coalesceMode) =>
                new CoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6,
                    TParameter7>(_dispatcher, _owner._lockFactory,
                    signalCache, tupleInstancePool, invocator, coalesceMode), coalesceMode);

            // This matches the seven-argument AsAsync copy except that it sits inside As. The
            // declared return type of As decides that the caller sees the synchronous invocator
            // interface. The ComparerSelector type built here is the same in both methods.
            ComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                    TParameter6, TParameter7>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                TParameter6, TParameter7> CreateComparerSelector(
                Func<CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4,
                        TParameter5, TParameter6, TParameter7>>, eCoreDispatcherCoalesceMode?,
                    ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6,
                        TParameter7>>
                    createDispatcherSignal,
                eCoreDispatcherCoalesceMode coalesceMode)
            {
                // Each call to As makes a new selector and a new pool, so two calls with the same
                // seven-argument handler share no records. The closure stored in the selector
                // keeps this ActionSelector reachable, and the lambda reads _dispatcher and _owner
                // through it when it builds a signal.
                return new ComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4,
                        TParameter5, TParameter6, TParameter7>, TParameter1, TParameter2,
                    TParameter3, TParameter4, TParameter5, TParameter6, TParameter7>(_owner, createDispatcherSignal,
                    coalesceMode);
            }
        }

        #endregion

        #region CoreEditableTuple<> (8 Parameters)

        /// <summary>
        /// Eight-argument asynchronous form. It uses the same construction as the other arities.
        /// </summary>
        public ICoreDispatcherSignalFactoryActionAsyncInvocator<TParameter1, TParameter2, TParameter3, TParameter4,
            TParameter5, TParameter6, TParameter7, TParameter8> AsAsync<TParameter1, TParameter2, TParameter3,
            TParameter4, TParameter5, TParameter6, TParameter7, TParameter8>(
            CoreDispatcherSignalAsyncInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                TParameter6, TParameter7, TParameter8>
                invocator,
            eCoreDispatcherCoalesceMode coalesceMode = eCoreDispatcherCoalesceMode.OnlyCurrent)
        {
            // One pool per call, reused by every signal from this selector.
            ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                TParameter6, TParameter7, TParameter8>> tupleInstancePool =
                new CoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                    TParameter6, TParameter7, TParameter8>>();
            // The inner coalesceMode hides the method argument.
            return CreateComparerSelector((signalCache, coalesceMode) =>
                    new CoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                        TParameter6, TParameter7, TParameter8>(
                        _dispatcher, _owner._lockFactory, signalCache,
                        tupleInstancePool, invocator, coalesceMode),
                coalesceMode);

            // Every lambda for eight arguments passes the dispatcher, the lock factory, the cache,
            // the pool, the invocator and the mode in that order. The Func declared here fixes
            // only the first three type arguments and the result type, so any new constructor
            // argument has to come from the lambda's closure or force a change to this signature
            // in all twenty methods.
            ComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                    TParameter6, TParameter7, TParameter8>, TParameter1, TParameter2, TParameter3, TParameter4,
                TParameter5, TParameter6, TParameter7, TParameter8> CreateComparerSelector(
                Func<CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4,
                        TParameter5, TParameter6, TParameter7, TParameter8>>, eCoreDispatcherCoalesceMode?,
                    ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                        TParameter6, TParameter7, TParameter8>>
                    createDispatcherSignal,
                eCoreDispatcherCoalesceMode coalesceMode)
            {
                // The enclosing AsAsync returns this object as its async invocator interface, with
                // no cast or wrapper. For that to compile, ComparerSelector with nine type
                // arguments, the eight-parameter signal interface plus TParameter1 to TParameter8,
                // must implement that interface.
                return new ComparerSelector<
                    ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6,
                        TParameter7, TParameter8>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                    TParameter6, TParameter7, TParameter8>(_owner, createDispatcherSignal, coalesceMode);
            }
        }

        /// <summary>
        /// Eight-argument synchronous form, the mirror of the overload above.
        /// </summary>
        public ICoreDispatcherSignalFactoryActionInvocator<TParameter1, TParameter2, TParameter3, TParameter4,
            TParameter5, TParameter6, TParameter7, TParameter8> As<TParameter1, TParameter2, TParameter3, TParameter4,
            TParameter5, TParameter6, TParameter7, TParameter8>(
            CoreDispatcherSignalInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6,
                TParameter7, TParameter8> invocator,
            eCoreDispatcherCoalesceMode coalesceMode = eCoreDispatcherCoalesceMode.OnlyCurrent)
        {
            // The captured pool is shared by all signals that this selector builds.
            ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                TParameter6, TParameter7, TParameter8>> tupleInstancePool =
                new CoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                    TParameter6, TParameter7, TParameter8>>();
            // The lambda's nullable coalesce mode comes from ComparerSelector.
            return CreateComparerSelector((signalCache, coalesceMode) =>
                    new CoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                        TParameter6, TParameter7, TParameter8>(_dispatcher, _owner._lockFactory,
                        signalCache, tupleInstancePool, invocator, coalesceMode),
                coalesceMode);

            // This function cannot be static: it reads _owner, which belongs to the ActionSelector
            // instance. It takes the factory and the mode as parameters and captures nothing else,
            // so the only shared state it puts into the selector is the owner.
            ComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                    TParameter6, TParameter7, TParameter8>, TParameter1, TParameter2, TParameter3, TParameter4,
                TParameter5, TParameter6, TParameter7, TParameter8> CreateComparerSelector(
                Func<CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4,
                        TParameter5, TParameter6, TParameter7, TParameter8>>, eCoreDispatcherCoalesceMode?,
                    ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                        TParameter6, TParameter7, TParameter8>>
                    createDispatcherSignal,
                eCoreDispatcherCoalesceMode coalesceMode)
            {
                // The factory held by this selector reads _dispatcher and _owner._lockFactory when
                // it runs, not when As is called. Each eight-argument signal therefore gets the
                // values those fields hold when the selector builds it, together with the pool
                // made once in As.
                return new ComparerSelector<
                    ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6,
                        TParameter7, TParameter8>, TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                    TParameter6, TParameter7, TParameter8>(_owner, createDispatcherSignal, coalesceMode);
            }
        }

        #endregion

        #region CoreEditableTuple<> (9 Parameters)

        /// <summary>
        /// Nine-argument asynchronous form. Its pooling and deferred signal creation match the
        /// smaller overloads.
        /// </summary>
        public ICoreDispatcherSignalFactoryActionAsyncInvocator<TParameter1, TParameter2, TParameter3, TParameter4,
            TParameter5, TParameter6, TParameter7, TParameter8, TParameter9> AsAsync<TParameter1, TParameter2,
            TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>(
            CoreDispatcherSignalAsyncInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                TParameter6, TParameter7, TParameter8, TParameter9>
                invocator,
            eCoreDispatcherCoalesceMode coalesceMode = eCoreDispatcherCoalesceMode.OnlyCurrent)
        {
            // This pool is shared by the selector's signals because the lambda captures it.
            ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                TParameter6, TParameter7, TParameter8, TParameter9>> tupleInstancePool =
                new CoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                    TParameter6, TParameter7, TParameter8, TParameter9>>();
            // The lambda parameter coalesceMode hides the outer argument.
            return CreateComparerSelector((signalCache, coalesceMode) =>
                    new CoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                        TParameter6, TParameter7, TParameter8, TParameter9>(
                        _dispatcher, _owner._lockFactory, signalCache,
                        tupleInstancePool, invocator, coalesceMode),
                coalesceMode);

            // The signal cache in the Func and the pool in the enclosing method are both over
            // CoreEditableTuple of the same nine types. Since both go to one signal constructor in
            // the lambda, writing the tuple type identically in both places keeps the cache and
            // the pool working on the same kind of record.
            ComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                    TParameter6, TParameter7, TParameter8, TParameter9>, TParameter1, TParameter2, TParameter3,
                TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9> CreateComparerSelector(
                Func<CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4,
                        TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>>, eCoreDispatcherCoalesceMode?,
                    ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6,
                        TParameter7, TParameter8, TParameter9>>
                    createDispatcherSignal,
                eCoreDispatcherCoalesceMode coalesceMode)
            {
                // For nine handler arguments the selector gets ten type arguments, the signal
                // interface first. Two AsAsync calls with the same invocator produce two such
                // selectors with separate pools, because nothing here is stored on ActionSelector.
                return new ComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4,
                    TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>, TParameter1, TParameter2,
                    TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>(_owner,
                    createDispatcherSignal, coalesceMode);
            }
        }

        /// <summary>
        /// Nine-argument synchronous form, the mirror of the asynchronous overload.
        /// </summary>
        public ICoreDispatcherSignalFactoryActionInvocator<TParameter1, TParameter2, TParameter3, TParameter4,
            TParameter5, TParameter6, TParameter7, TParameter8, TParameter9> As<TParameter1, TParameter2, TParameter3,
            TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>(
            CoreDispatcherSignalInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6,
                TParameter7, TParameter8, TParameter9> invocator,
            eCoreDispatcherCoalesceMode coalesceMode = eCoreDispatcherCoalesceMode.OnlyCurrent)
        {
            // One pool per call, shared across the signals that are built.
            ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                TParameter6, TParameter7, TParameter8, TParameter9>> tupleInstancePool =
                new CoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                    TParameter6, TParameter7, TParameter8, TParameter9>>();
            // The inner nullable coalesceMode is provided when the factory is invoked.
            return CreateComparerSelector((signalCache, coalesceMode) =>
                    new CoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                        TParameter6, TParameter7, TParameter8, TParameter9>(_dispatcher, _owner._lockFactory,
                        signalCache, tupleInstancePool, invocator, coalesceMode),
                coalesceMode);

            // The lambda in As gets its parameter types from this Func: a cache of nine-argument
            // records and the nullable enum. The concrete signal it builds must convert to the
            // nine-parameter signal interface returned by the Func, or the lambda does not
            // compile.
            ComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                    TParameter6, TParameter7, TParameter8, TParameter9>, TParameter1, TParameter2, TParameter3,
                TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9> CreateComparerSelector(
                Func<CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4,
                        TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>>, eCoreDispatcherCoalesceMode?,
                    ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6,
                        TParameter7, TParameter8, TParameter9>>
                    createDispatcherSignal,
                eCoreDispatcherCoalesceMode coalesceMode)
            {
                // No value reaching this call is checked for null in As. The mode is the plain
                // enum and is stored as given. The invocator and the pool travel only inside
                // createDispatcherSignal's closure and are first used when the selector runs the
                // factory.
                return new ComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4,
                    TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>, TParameter1, TParameter2,
                    TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9>(_owner,
                    createDispatcherSignal, coalesceMode);
            }
        }

        #endregion

        #region CoreEditableTuple<> (10 Parameters)

        /// <summary>
        /// Ten-argument asynchronous form, following the same pattern as the other arities.
        /// </summary>
        public ICoreDispatcherSignalFactoryActionAsyncInvocator<TParameter1, TParameter2, TParameter3, TParameter4,
            TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10> AsAsync<TParameter1,
            TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9,
            TParameter10>(
            CoreDispatcherSignalAsyncInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                TParameter6, TParameter7, TParameter8, TParameter9, TParameter10> invocator,
            eCoreDispatcherCoalesceMode coalesceMode = eCoreDispatcherCoalesceMode.OnlyCurrent)
        {
            // The captured pool is reused by every signal from this selector.
            ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>> tupleInstancePool =
                new CoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                    TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>>();
            // The inner coalesceMode hides the method argument. The outer value goes to
            // ComparerSelector.
            return CreateComparerSelector((signalCache, coalesceMode) =>
                    new CoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                        TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>(
                        _dispatcher, _owner._lockFactory, signalCache,
                        tupleInstancePool, invocator, coalesceMode),
                coalesceMode);

            // C# lets this local function be called by the return statement above although it is
            // declared after it. Its coalesceMode parameter hides the outer argument inside this
            // body, so the mode it forwards is the one passed at the call, OnlyCurrent when the
            // caller of AsAsync gave none.
            ComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                    TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>, TParameter1, TParameter2,
                TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9,
                TParameter10> CreateComparerSelector(
                Func<CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4,
                        TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>>,
                    eCoreDispatcherCoalesceMode?,
                    ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                        TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>>
                    createDispatcherSignal,
                eCoreDispatcherCoalesceMode coalesceMode)
            {
                // This builds eleven type arguments: the ten-parameter signal interface, then
                // TParameter1 to TParameter10. AsAsync returns this object as its async interface,
                // and As returns the same type as its sync interface, so this ComparerSelector
                // arity must implement both.
                return new ComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4,
                        TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>, TParameter1,
                    TParameter2,
                    TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9,
                    TParameter10>(_owner, createDispatcherSignal, coalesceMode);
            }
        }

        /// <summary>
        /// Ten-argument synchronous form, the mirror of the overload above.
        /// </summary>
        public ICoreDispatcherSignalFactoryActionInvocator<TParameter1, TParameter2, TParameter3, TParameter4,
            TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10> As<TParameter1, TParameter2,
            TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9,
            TParameter10>(
            CoreDispatcherSignalInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6,
                TParameter7, TParameter8, TParameter9, TParameter10> invocator,
            eCoreDispatcherCoalesceMode coalesceMode = eCoreDispatcherCoalesceMode.OnlyCurrent)
        {
            // This pool is shared by all signals built from the returned selector.
            ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>> tupleInstancePool =
                new CoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                    TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>>();
            // The lambda's coalesce mode is the nullable value from ComparerSelector.
            return CreateComparerSelector((signalCache, coalesceMode) =>
                    new CoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                        TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>(_dispatcher,
                        _owner._lockFactory, signalCache, tupleInstancePool, invocator, coalesceMode),
                coalesceMode);

            // A caller compiled against As gets OnlyCurrent written into its own call when it
            // omits the mode. A later change to that default here does not reach such callers
            // until they are rebuilt. Inside this body the outer coalesceMode is hidden by the
            // parameter of the same name.
            ComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                    TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>, TParameter1, TParameter2,
                TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9,
                TParameter10> CreateComparerSelector(
                Func<CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4,
                        TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>>,
                    eCoreDispatcherCoalesceMode?,
                    ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                        TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>>
                    createDispatcherSignal,
                eCoreDispatcherCoalesceMode coalesceMode)
            {
                // The selector keeps the factory, and with it the pool, the invocator and this
                // ActionSelector, reachable for as long as it holds that delegate. Every
                // ten-argument signal it builds through the factory uses that one pool.
                return new ComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4,
                        TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10>, TParameter1,
                    TParameter2,
                    TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9,
                    TParameter10>(_owner, createDispatcherSignal, coalesceMode);
            }
        }

        #endregion

        #region CoreEditableTuple<> (11 Parameters)

        /// <summary>
        /// Eleven-argument asynchronous form, the largest arity offered. It uses the same
        /// construction as the smaller overloads.
        /// </summary>
        public ICoreDispatcherSignalFactoryActionAsyncInvocator<TParameter1, TParameter2, TParameter3, TParameter4,
            TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11> AsAsync<
            TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8,
            TParameter9, TParameter10, TParameter11>(
            CoreDispatcherSignalAsyncInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11> invocator,
            eCoreDispatcherCoalesceMode coalesceMode = eCoreDispatcherCoalesceMode.OnlyCurrent)
        {
            // One pool per call, captured and shared by the selector's signals.
            ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>> tupleInstancePool =
                new CoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                    TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>>();
            // The lambda parameter coalesceMode hides the outer argument.
            return CreateComparerSelector((signalCache, coalesceMode) =>
                    new CoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                        TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>(
                        _dispatcher, _owner._lockFactory, signalCache,
                        tupleInstancePool, invocator, coalesceMode),
                coalesceMode);

            // The Func ties the factory to a cache over CoreEditableTuple of all eleven types, the
            // same tuple type as the pool above. Both reach the signal constructor together in the
            // lambda, so these two type lists have to be changed together if a parameter is added
            // or reordered.
            ComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                    TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>, TParameter1,
                TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9,
                TParameter10, TParameter11> CreateComparerSelector(
                Func<
                        CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4,
                            TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>>,
                        eCoreDispatcherCoalesceMode?,
                        ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6,
                            TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>>
                    createDispatcherSignal,
                eCoreDispatcherCoalesceMode coalesceMode)
            {
                // For eleven handler arguments the selector gets twelve type arguments: the
                // eleven-parameter signal interface, then TParameter1 to TParameter11. The owner,
                // the factory and the mode are the only values handed over here; the signal is not
                // built until the selector runs the factory.
                return new ComparerSelector<
                    ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6,
                        TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>, TParameter1, TParameter2,
                    TParameter3,
                    TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10,
                    TParameter11>(_owner, createDispatcherSignal, coalesceMode);
            }
        }

        /// <summary>
        /// Eleven-argument synchronous form, the mirror of the asynchronous overload.
        /// </summary>
        public ICoreDispatcherSignalFactoryActionInvocator<TParameter1, TParameter2, TParameter3, TParameter4,
            TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11> As<
            TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6,
            TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>(
            CoreDispatcherSignalInvocator<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6,
                TParameter7, TParameter8, TParameter9, TParameter10, TParameter11> invocator,
            eCoreDispatcherCoalesceMode coalesceMode = eCoreDispatcherCoalesceMode.OnlyCurrent)
        {
            // The captured pool is shared across every signal that this selector produces.
            ICoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>> tupleInstancePool =
                new CoreInstancePool<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                    TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>>();
            // The inner nullable coalesceMode is supplied by ComparerSelector when it builds the
            // signal.
            return CreateComparerSelector((signalCache, coalesceMode) =>
                    new CoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                        TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>(_dispatcher,
                        _owner._lockFactory, signalCache, tupleInstancePool, invocator, coalesceMode),
                coalesceMode);

            // This copy matches the eleven-argument AsAsync copy word for word and differs only in
            // the enclosing method. A change to the signal constructor or to ComparerSelector's
            // constructor has to be made here and in each of the other nineteen methods, because
            // each lambda and each local function stands alone.
            ComparerSelector<ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                    TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>, TParameter1,
                TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9,
                TParameter10, TParameter11> CreateComparerSelector(
                Func<
                        CoreDispatcherSignalCache<CoreEditableTuple<TParameter1, TParameter2, TParameter3, TParameter4,
                            TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>>,
                        eCoreDispatcherCoalesceMode?,
                        ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6,
                            TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>>
                    createDispatcherSignal,
                eCoreDispatcherCoalesceMode coalesceMode)
            {
                // As returns this object as the eleven-parameter synchronous invocator interface
                // with no cast. The same ComparerSelector type is returned as the async interface
                // in AsAsync above, so it has to implement both for this arity.
                return new ComparerSelector<
                    ICoreDispatcherSignal<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6,
                        TParameter7, TParameter8, TParameter9, TParameter10, TParameter11>, TParameter1, TParameter2,
                    TParameter3,
                    TParameter4, TParameter5, TParameter6, TParameter7, TParameter8, TParameter9, TParameter10,
                    TParameter11>(_owner, createDispatcherSignal, coalesceMode);
            }
        }

        #endregion
    }
}
