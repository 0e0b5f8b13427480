/*
 * Builds dispatcher signals that run a delegate through a task dispatcher. The constructor stores
 * the dependencies and creates the entry selector, which is given this factory. Relay types adapt
 * a dispatcher that takes a priority into a plain ICoreEnqueueOne<ICoreTask> by fixing or
 * selecting that priority. ActionSelector turns a delegate into an invocator and a selector chain
 * that ends in a signal. Signal caches per item type and tuple instance pools per tuple type are
 * created lazily, mostly through reflection, and are shared by every signal this factory instance
 * builds.
 */
using quatelor.Framework.Enums;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Fluent;
using quatelor.Framework.Helpers;
using quatelor.Framework.MemberTemplates;
using quatelor.Framework.Models;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace quatelor.Framework.Components
{

    /// <summary>
    /// Provides a factory for creating dispatcher signals based on specific type requirements..
    /// </summary>
    public sealed partial class CoreDispatcherSignalFactory : ICoreDispatcherSignalFactory, ICoreDispatcherSignalFactoryInitiator
    {


        public const int DefaultInitialCapacity = 1;
        
        #region Internals

        /// <summary>
        /// Argument array for the reflected CreateInstancePool call in CreateTupleInstancePool. Its
        /// six entries follow the parameter order of the delegate built in the constructor, and
        /// ClearTuple fills the fifth slot. Every pool creation passes this one static array, and
        /// the shown code never writes to it.
        /// </summary>
        private static readonly object[] CreateTupleInstancePoolParameter = 
        { 
            null,
            0,
            null,
            null, 
            new Action<CoreEditableTuple>(ClearTuple),
            true 
        };

        /// <summary>
        /// Open generic definition of GetDefaultEqualityComparer. CreateSignalCache closes it over
        /// a runtime Type to get EqualityComparer&lt;T&gt;.Default when the item type is only known
        /// as a Type.
        /// </summary>
        private static readonly MethodInfo GetDefaultEqualityComparerMethod = new Func<EqualityComparer<object>>(GetDefaultEqualityComparer<object>).Method.GetGenericMethodDefinition();

        private readonly ICoreReflectionHelper _reflectionHelper;
        private readonly ICoreInstancePoolFactory _instancePoolFactory;
        private readonly ICoreLockFactory _lockFactory;
        private readonly ICoreTupleComparerFactory _tupleComparerFactory;
        /// <summary>
        /// One pool per tuple type, created on first request by GetTupleInstancePool. GetOrAdd may
        /// run the creator more than once under a race, but it stores and returns a single pool.
        /// </summary>
        private readonly ConcurrentDictionary<Type, ICoreInstancePool> _tupleInstancePoolByTypeOfTuple;
        /// <summary>
        /// Values are CoreDispatcherSignalCache&lt;T&gt; boxed as object, where T is the key.
        /// GetSignalCache&lt;TItem&gt; relies on this pairing when it casts.
        /// </summary>
        private readonly ConcurrentDictionary<Type, object> _signalCacheByTypeOfItem;
        /// <summary>
        /// Open generic definition of the instance pool factory's CreateInstancePool. It is closed
        /// per tuple type in CreateTupleInstancePool and invoked on _instancePoolFactory.
        /// </summary>
        private readonly MethodInfo _createInstancePoolMethodInfo;

        #region Construction

        /// <summary>
        /// Creates a <see cref="CoreDispatcherSignalFactory"/> instance.
        /// </summary>
        /// <param name="reflectionHelper">The <see cref="ICoreReflectionHelper"/> instance.</param>
        /// <param name="instancePoolFactory">The <see cref="ICoreInstancePoolFactory"/> instance.</param>
        /// <param name="lockFactory">The <see cref="ICoreLockFactory"/> instance.</param>
        /// <param name="tupleComparerFactory">The <see cref="ICoreTupleComparerFactory"/> instance.</param>
        public CoreDispatcherSignalFactory(ICoreReflectionHelper reflectionHelper, ICoreInstancePoolFactory instancePoolFactory, ICoreLockFactory lockFactory, ICoreTupleComparerFactory tupleComparerFactory)
        {

            // Every dependency is required, and all checks run before any field is assigned.
            if (reflectionHelper is null)
                throw new ArgumentNullException(nameof(reflectionHelper));
            if (instancePoolFactory is null)
                throw new ArgumentNullException(nameof(instancePoolFactory));
            if (lockFactory is null)
                throw new ArgumentNullException(nameof(lockFactory));
            if (tupleComparerFactory is null)
                throw new ArgumentNullException(nameof(tupleComparerFactory));

            _reflectionHelper = reflectionHelper;
            _instancePoolFactory = instancePoolFactory;
            _lockFactory = lockFactory;
            _tupleComparerFactory = tupleComparerFactory;
            _tupleInstancePoolByTypeOfTuple = new ConcurrentDictionary<Type, ICoreInstancePool>();
            _signalCacheByTypeOfItem = new ConcurrentDictionary<Type, object>();
            // Binding the method group to a delegate with the exact parameter list picks the
            // intended CreateInstancePool overload without a name-based lookup. The closed
            // <object> method is then reopened to a generic definition on the next line.
            Func<NCObject, int, Action<object>, Func<object, bool>, Action<object>, bool, ICoreInstancePool<object>> createInstancePoolCallback = instancePoolFactory.CreateInstancePool<object>;
            _createInstancePoolMethodInfo = createInstancePoolCallback.Method.GetGenericMethodDefinition();
            // Created once per factory and bound to this instance, so signals built through it
            // share this factory's caches, pools and lock factory.
            CreateDispatcherSignal = new DispatcherSelector(this);

        }

        #endregion // Construction

        /// <summary>
        /// <para>Creates a dispatcher signal that can be invoked by a dispatcher.</para>
        /// </summary>
        public ICoreDispatcherSignalFactoryDispatcherSelector CreateDispatcherSignal { get; }



        /// <summary>
        /// <para>Creates a type-specific dispatcher signal that can be invoked by a dispatcher.</para>
        /// </summary>
        public ICoreDispatcherSignalFactoryDispatcherSelector<TInstance> CreateDispatcherSignalFactory<TInstance>()
            where TInstance : class
        {
            // Returns a new selector on each call, typed to TInstance and bound to this factory.
            // Nothing is cached.
            return new DispatcherSelector<TInstance>(this);
        }


        /// <summary>
        /// Passed to tuple pools through CreateTupleInstancePoolParameter so that pooled tuples are
        /// cleared by the pool.
        /// </summary>
        private static void ClearTuple(CoreEditableTuple tuple)
        {
            tuple.Clear();
        }

        /// <summary>
        /// Exists so that its generic definition (GetDefaultEqualityComparerMethod) can be closed
        /// over a runtime Type.
        /// </summary>
        private static EqualityComparer<TItem> GetDefaultEqualityComparer<TItem>()
        {
            return EqualityComparer<TItem>.Default;
        }

        /// <summary>
        /// Chooses how tasks reach the dispatcher. With a priority, it first tries
        /// ICoreDispatcher&lt;T&gt; for the exact runtime type of the priority. Failing that, it
        /// takes the first ICoreEnqueueOne&lt;TP, ICoreTask&gt; whose TP accepts the priority.
        /// Without a priority, it takes the first such interface whose TP is a reference type and
        /// passes null. For example, a priority of 5 with a dispatcher implementing
        /// ICoreEnqueueOne&lt;int, ICoreTask&gt; yields DispatcherRelay&lt;int&gt; carrying 5. An
        /// unmatched priority throws, and no priority with no match returns the dispatcher itself.
        /// </summary>
        private ICoreEnqueueOne<ICoreTask> CreateDispatcherRelay(ICoreEnqueueOne<ICoreTask> dispatcher, object? priority)
        {
            if (priority != null)
            {
                Type typeOfPriority = priority.GetType();
                if (typeof(ICoreDispatcher<>).MakeGenericType(typeOfPriority).IsInstanceOfType(dispatcher))
                    return CreateDispatcherRelay(dispatcher, typeOfPriority, priority);
            }
            // The scan follows the order GetAllImplementedInterfaces returns, so when several
            // interfaces qualify, the first one wins.
            foreach (Type typeOfInterface in _reflectionHelper.GetAllImplementedInterfaces(dispatcher.GetType()))
            {
                if (typeOfInterface.IsGenericType && typeOfInterface.GetGenericTypeDefinition() == typeof(ICoreEnqueueOne<,>))
                {
                    Type[] genericArguments = typeOfInterface.GenericTypeArguments;
                    Type typeOfPriority = genericArguments[0];
                    // The else below pairs with the inner priority check, not with this type
                    // check, so interfaces whose task type is not ICoreTask are skipped in both
                    // cases.
                    if (genericArguments[1] == typeof(ICoreTask))
                        if (priority != null)
                        {
                            if (!typeOfPriority.IsAssignableFrom(priority.GetType()))
                                continue;
                            return CreateDispatcherRelay(dispatcher, typeOfPriority, priority);
                        }
                        else
                        {
                            // A null priority cannot be passed as a value-type TP, so value-type
                            // priority interfaces are skipped when no priority is given.
                            if (!typeOfPriority.IsValueType)
                                return CreateDispatcherRelay(dispatcher, typeOfPriority, null);
                        }
                }
            }
            // A priority that no interface can accept is an error rather than being silently
            // dropped.
            if (priority != null)
                throw new CoreTypeNotSupportedException(priority.GetType());
            // No priority and no suitable reference-type priority interface: tasks go to the
            // dispatcher as is.
            return dispatcher;
        }

        /// <summary>
        /// Creates DispatcherRelay&lt;typeOfPriority&gt; at run time with the dispatcher and
        /// priority as constructor arguments. On the interface-scan path the dispatcher is known to
        /// implement ICoreEnqueueOne&lt;typeOfPriority, ICoreTask&gt;, which the relay constructor
        /// requires.
        /// </summary>
        private static ICoreEnqueueOne<ICoreTask> CreateDispatcherRelay(ICoreEnqueueOne<ICoreTask> dispatcher, Type typeOfPriority, object? priority)
        {
            return (ICoreEnqueueOne<ICoreTask>)CoreActivatorExtensions.CreateInstance(typeof(DispatcherRelay<>).MakeGenericType(typeOfPriority), dispatcher, priority);
        }


        /// <summary>
        /// Fixes one priority to a priority-taking dispatcher, so every Enqueue(item) becomes
        /// Enqueue(_priority, item). The priority may be null when TPriority is a reference type.
        /// </summary>
        private sealed class DispatcherRelay<TPriority> : ICoreEnqueueOne<ICoreTask>
        {

            private readonly ICoreEnqueueOne<TPriority, ICoreTask> _dispatcher;
            private readonly TPriority _priority;

            internal DispatcherRelay(ICoreEnqueueOne<TPriority, ICoreTask> dispatcher, TPriority priority)
            {
                if (dispatcher is null)
                    throw new ArgumentNullException(nameof(dispatcher));
                _dispatcher = dispatcher;
                _priority = priority;
            }

            public void Enqueue(ICoreTask item) => _dispatcher.Enqueue(_priority, item);

        }

        /// <summary>
        /// Produces the dispatcher target for a given instance. The five subclasses differ in
        /// whether the dispatcher and the priority are fixed or selected from the instance.
        /// </summary>
        private abstract class DispatcherRelayFactory<TInstance>
        {

            internal abstract ICoreEnqueueOne<ICoreTask> CreateRelay(TInstance instance);

        }

        /// <summary>
        /// Ignores the instance and returns the same dispatcher every time.
        /// </summary>
        private sealed class DispatcherRelayFactory1<TInstance> : DispatcherRelayFactory<TInstance>
        {

            private readonly ICoreEnqueueOne<ICoreTask> _dispatcher;

            internal DispatcherRelayFactory1(ICoreEnqueueOne<ICoreTask> dispatcher)
            {
                _dispatcher = dispatcher;
            }

            internal override ICoreEnqueueOne<ICoreTask> CreateRelay(TInstance instance) => _dispatcher;

        }

        /// <summary>
        /// Picks the dispatcher per instance through the selector and adds no priority.
        /// </summary>
        private sealed class DispatcherRelayFactory2<TInstance> : DispatcherRelayFactory<TInstance>
        {

            private readonly Func<TInstance, ICoreEnqueueOne<ICoreTask>> _dispatcherSelector;

            internal DispatcherRelayFactory2(Func<TInstance, ICoreEnqueueOne<ICoreTask>> dispatcherSelector)
            {
                _dispatcherSelector = dispatcherSelector;
            }

            internal override ICoreEnqueueOne<ICoreTask> CreateRelay(TInstance instance) => _dispatcherSelector(instance);

        }

        /// <summary>
        /// Picks the dispatcher per instance and wraps it with the same fixed priority, building a
        /// new relay on each call.
        /// </summary>
        private sealed class DispatcherRelayFactory3<TInstance, TPriority> : DispatcherRelayFactory<TInstance>
        {

            private readonly Func<TInstance, ICoreEnqueueOne<TPriority, ICoreTask>> _dispatcherSelector;
            private readonly TPriority _priority;

            internal DispatcherRelayFactory3(Func<TInstance, ICoreEnqueueOne<TPriority, ICoreTask>> dispatcherSelector, TPriority priority)
            {
                _dispatcherSelector = dispatcherSelector;
                _priority = priority;
            }

            internal override ICoreEnqueueOne<ICoreTask> CreateRelay(TInstance instance) => new DispatcherRelay<TPriority>(_dispatcherSelector(instance), _priority);

        }

        /// <summary>
        /// Uses one fixed dispatcher and computes the priority from each instance, building a new
        /// relay on each call.
        /// </summary>
        private sealed class DispatcherRelayFactory4<TInstance, TPriority> : DispatcherRelayFactory<TInstance>
        {

            private readonly ICoreEnqueueOne<TPriority, ICoreTask> _dispatcher;
            private readonly Func<TInstance, TPriority> _prioritySelector;

            internal DispatcherRelayFactory4(ICoreEnqueueOne<TPriority, ICoreTask> dispatcher, Func<TInstance, TPriority> prioritySelector)
            {
                _dispatcher = dispatcher;
                _prioritySelector = prioritySelector;
            }

            internal override ICoreEnqueueOne<ICoreTask> CreateRelay(TInstance instance) => new DispatcherRelay<TPriority>(_dispatcher, _prioritySelector(instance));

        }

        /// <summary>
        /// Both dispatcher and priority come from the instance. C# evaluates arguments left to
        /// right, so the dispatcher selector runs before the priority selector.
        /// </summary>
        private sealed class DispatcherRelayFactory5<TInstance, TPriority> : DispatcherRelayFactory<TInstance>
        {

            private readonly Func<TInstance, ICoreEnqueueOne<TPriority, ICoreTask>> _dispatcherSelector;
            private readonly Func<TInstance, TPriority> _prioritySelector;

            internal DispatcherRelayFactory5(Func<TInstance, ICoreEnqueueOne<TPriority, ICoreTask>> dispatcherSelector, Func<TInstance, TPriority> prioritySelector)
            {
                _dispatcherSelector = dispatcherSelector;
                _prioritySelector = prioritySelector;
            }

            internal override ICoreEnqueueOne<ICoreTask> CreateRelay(TInstance instance) => new DispatcherRelay<TPriority>(_dispatcherSelector(instance), _prioritySelector(instance));

        }

        [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)]
        private sealed partial class ActionSelector : ICoreDispatcherSignalFactoryActionSelector
        {

            /// <summary>
            /// Indexed by parameter count: entry 0 is the non-generic Action and entry 16 takes
            /// sixteen type arguments, 17 entries in all.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private static readonly Type[] SupportedActionTypes =
            {
                typeof(Action),
                typeof(Action<>),
                typeof(Action<,>),
                typeof(Action<,,>),
                typeof(Action<,,,>),
                typeof(Action<,,,,>),
                typeof(Action<,,,,,>),
                typeof(Action<,,,,,,>),
                typeof(Action<,,,,,,,>),
                typeof(Action<,,,,,,,,>),
                typeof(Action<,,,,,,,,,>),
                typeof(Action<,,,,,,,,,,>),
                typeof(Action<,,,,,,,,,,,>),
                typeof(Action<,,,,,,,,,,,,>),
                typeof(Action<,,,,,,,,,,,,,>),
                typeof(Action<,,,,,,,,,,,,,,>),
                typeof(Action<,,,,,,,,,,,,,,,>)
            };

            /// <summary>
            /// Indexed by input parameter count: Func&lt;&gt; at 0 has only its result type, so
            /// Func&lt;T, Task&gt; sits at index 1.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private static readonly Type[] SupportedFuncTypes =
            {
                typeof(Func<>),
                typeof(Func<,>),
                typeof(Func<,,>),
                typeof(Func<,,,>),
                typeof(Func<,,,,>),
                typeof(Func<,,,,,>),
                typeof(Func<,,,,,,>),
                typeof(Func<,,,,,,,>),
                typeof(Func<,,,,,,,,>),
                typeof(Func<,,,,,,,,,>),
                typeof(Func<,,,,,,,,,,>),
                typeof(Func<,,,,,,,,,,,>),
                typeof(Func<,,,,,,,,,,,,>),
                typeof(Func<,,,,,,,,,,,,,>),
                typeof(Func<,,,,,,,,,,,,,,>),
                typeof(Func<,,,,,,,,,,,,,,,>),
                typeof(Func<,,,,,,,,,,,,,,,,>)
            };

            /// <summary>
            /// Filled by the static constructor with the TypeSafe overload for each index of
            /// SupportedActionTypes.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private static readonly MethodInfo[] SupportedActionMethods = new MethodInfo[17];

            /// <summary>
            /// Filled by the static constructor with the TypeSafe overload for each index of
            /// SupportedFuncTypes.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private static readonly MethodInfo[] SupportedFuncMethods = new MethodInfo[17];

            /// <summary>
            /// Maps each single-parameter public TypeSafe overload to a slot by the generic
            /// definition of its parameter type. For example, TypeSafe&lt;T&gt;(Action&lt;T&gt;)
            /// has definition Action&lt;&gt;, index 1, and goes to SupportedActionMethods[1], while
            /// TypeSafe(Func&lt;Task&gt;) goes to SupportedFuncMethods[0]. An exception thrown here
            /// surfaces as a TypeInitializationException on first use of ActionSelector.
            /// </summary>
            static ActionSelector()
            {
                var methods = typeof(ActionSelector).GetMethods(BindingFlags.Instance | BindingFlags.Public).Where(x => x.Name == nameof(TypeSafe));
                foreach (var method in methods)
                {
                    ParameterInfo[] parameters = method.GetParameters();
                    if (parameters.Length == 1)
                    {
                        Type typeOfAction = parameters[0].ParameterType;
                        // The non-generic Action has no generic definition, so the type itself is
                        // used to match entry 0.
                        Type typeOfActionDefinition = typeOfAction.IsGenericType ? typeOfAction.GetGenericTypeDefinition() : typeOfAction;
                        int typeArgumentCount = Array.IndexOf(SupportedActionTypes, typeOfActionDefinition);
                        if (typeArgumentCount != -1)
                        {
                            SupportedActionMethods[typeArgumentCount] = method;
                            continue;
                        }
                        typeArgumentCount = Array.IndexOf(SupportedFuncTypes, typeOfActionDefinition);
                        if (typeArgumentCount != -1)
                        {
                            SupportedFuncMethods[typeArgumentCount] = method;
                            continue;
                        }
                    }
                }
                // Checks indices 0 through 15 in both tables and throws if any slot is still
                // empty.
                for (int i = 0; i < 16; i++)
                {
                    if (SupportedActionMethods[i] is null)
                        throw new InvalidOperationException($"{nameof(TypeSafe)} method having {i:0} type parameter(s) for synchronous actions missing.");
                    if (SupportedFuncMethods[i] is null)
                        throw new InvalidOperationException($"{nameof(TypeSafe)} method having {i:0} type parameter(s) for asynchronous actions missing.");
                }
            }

            /// <summary>
            /// Gives access to the shared signal caches and the lock factory.
            /// </summary>
            private readonly CoreDispatcherSignalFactory _owner;
            /// <summary>
            /// The dispatcher target passed into every signal this selector builds.
            /// </summary>
            private readonly ICoreEnqueueOne<ICoreTask> _dispatcher;

            internal ActionSelector(CoreDispatcherSignalFactory owner, ICoreEnqueueOne<ICoreTask> dispatcher)
            {
                _owner = owner;
                _dispatcher = dispatcher;
            }

            /// <summary>
            /// Accepts any delegate, derives its parameter types and picks the Action or
            /// Func&lt;..., Task&gt; shape. Only a return type of exactly Task counts as
            /// asynchronous, so any other return type is matched against an Action type. It then
            /// calls the matching TypeSafe overload by reflection and brings the result to the
            /// common selector interface.
            /// </summary>
            public ICoreDispatcherSignalFactoryCoalesceSelector<ICoreDispatcherSignalBase, ICoreDispatcherSignalFactoryComparerSelector<ICoreDispatcherSignalBase>> Dynamic(Delegate action)
            {
                if (action == null)
                    throw new ArgumentNullException(nameof(action));

                MethodInfo actionMethod = action.Method;
                // For example, a delegate (string s, int n) gives [string, int], which maps to
                // Action<string, int> when synchronous.
                Type[] typeArguments = actionMethod.GetParameters().Select(x => x.ParameterType).ToArray();
                bool isAsync = actionMethod.ReturnType == typeof(Task);

                Type typeOfAction;
                if (isAsync)
                {
                    // With one string parameter, this picks Func<,>, builds the arguments [string,
                    // Task] and produces Func<string, Task>.
                    Type typeOfFunc = SupportedFuncTypes[typeArguments.Length];
                    var funcArguments = new Type[typeArguments.Length + 1];
                    Array.Copy(typeArguments, 0, funcArguments, 0, typeArguments.Length);
                    funcArguments[typeArguments.Length] = typeof(Task);
                    typeOfAction = typeOfFunc.MakeGenericType(funcArguments);
                }
                else
                {
                    Type typeOfActionDefinition = SupportedActionTypes[typeArguments.Length];
                    // The non-generic Action at index 0 cannot be closed with MakeGenericType.
                    if (typeArguments.Length == 0)
                        typeOfAction = typeOfActionDefinition;
                    else
                        typeOfAction = typeOfActionDefinition.MakeGenericType(typeArguments);
                }

                // A delegate of some other type with a compatible signature is rebound to the same
                // method and target. A delegate that already has the target type is used
                // unchanged.
                if (!typeOfAction.IsInstanceOfType(action))
                {
                    Delegate convertedAction;
                    try
                    {
                        // Fails when the signature does not fit, for example a non-void, non-Task
                        // return bound to an Action type. That failure is wrapped as
                        // CoreTypeNotSupportedException.
                        convertedAction = actionMethod.CreateDelegate(typeOfAction, action.Target);
                    }
                    catch (Exception exception)
                    {
                        throw new CoreTypeNotSupportedException(action.GetType(), typeOfAction, exception);
                    }
                    action = convertedAction;
                }

                // Uses the same index as the type lookup. The zero-parameter overloads are not
                // generic, so they are invoked without MakeGenericMethod.
                MethodInfo selectedInstanceMethod = isAsync ? SupportedFuncMethods[typeArguments.Length] : SupportedActionMethods[typeArguments.Length];
                object result;
                if (typeArguments.Length == 0)
                    result = selectedInstanceMethod.Invoke(this, new object[] { action });
                else
                    result = selectedInstanceMethod.MakeGenericMethod(typeArguments).Invoke(this, new object[] { action });
                // Results that already implement the common interface are returned directly. Known
                // selector types are adapted through Wrap, and anything else is reported as an
                // invalid cast.
                if (result is ICoreDispatcherSignalFactoryCoalesceSelector<ICoreDispatcherSignalBase, ICoreDispatcherSignalFactoryComparerSelector<ICoreDispatcherSignalBase>> coalesceSelector)
                    return coalesceSelector;
                if (result is NoCoalesceSelector<ICoreDispatcherSignal> noCoalesceSelector)
                    return noCoalesceSelector.Wrap();
                if (result is CoalesceSelector coalesceReducerSelector)
                    return coalesceReducerSelector.Wrap();
                throw new CoreInvalidOperationException(this, new CoreInvalidCastException(result.GetType(), typeof(ICoreDispatcherSignalFactoryCoalesceSelector<ICoreDispatcherSignalBase, ICoreDispatcherSignalFactoryComparerSelector<ICoreDispatcherSignalBase>>)), nameof(Dynamic));
            }


            /// <summary>
            /// Builds the invocator once and shares it with every signal this selector creates. The
            /// signal itself is built only after the coalescing choice is passed to the callback.
            /// </summary>
            public ICoreDispatcherSignalFactoryNoCoalesceSelector<ICoreDispatcherSignal> TypeSafe(Action action)
            {
                if (action == null)
                    throw new ArgumentNullException(nameof(action));

                var invocator = new CoreDispatcherSignalInvocator(action);
                return new NoCoalesceSelector<ICoreDispatcherSignal>(coalesceSignals => new CoreDispatcherSignal(_dispatcher, invocator, coalesceSignals));
            }

            /// <summary>
            /// Asynchronous counterpart of the parameterless overload; it differs only in using
            /// CoreDispatcherSignalAsyncInvocator.
            /// </summary>
            public ICoreDispatcherSignalFactoryNoCoalesceSelector<ICoreDispatcherSignal> TypeSafe(Func<Task> action)
            {
                if (action == null)
                    throw new ArgumentNullException(nameof(action));

                var invocator = new CoreDispatcherSignalAsyncInvocator(action);
                return new NoCoalesceSelector<ICoreDispatcherSignal>(coalesceSignals => new CoreDispatcherSignal(_dispatcher, invocator, coalesceSignals));
            }

            /// <summary>
            /// Passes three callbacks: the factory-wide cache getter for TParameter, a signal
            /// builder taking that cache and the coalesce mode, and a comparer-selector builder.
            /// Signals with the same TParameter from one factory share one cache.
            /// </summary>
            public ICoreDispatcherSignalFactoryCoalesceSelector<ICoreDispatcherSignal<TParameter>, ICoreDispatcherSignalFactoryComparerSelector<ICoreDispatcherSignal<TParameter>, TParameter>> TypeSafe<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.Interfaces)] TParameter>(Action<TParameter> action)
            {
                if (action == null)
                    throw new ArgumentNullException(nameof(action));
                var invocator = new CoreDispatcherSignalInvocator<TParameter>(action);
                return new CoalesceSelector<ICoreDispatcherSignal<TParameter>, ComparerSelector<ICoreDispatcherSignal<TParameter>, TParameter>, CoreDispatcherSignalCache<TParameter>>(
                    _owner.GetSignalCache<TParameter>,
                    (signalCache, coalesceMode) => new CoreDispatcherSignal<TParameter>(_dispatcher, _owner._lockFactory, signalCache, invocator, coalesceMode),
                    (createDispatcherSignal, coalesceMode) => new ComparerSelector<ICoreDispatcherSignal<TParameter>, TParameter>(_owner, createDispatcherSignal, coalesceMode));
            }

            /// <summary>
            /// Asynchronous counterpart of the Action&lt;TParameter&gt; overload, wiring the same
            /// cache, lock factory and comparer selector.
            /// </summary>
            public ICoreDispatcherSignalFactoryCoalesceSelector<ICoreDispatcherSignal<TParameter>, ICoreDispatcherSignalFactoryComparerSelector<ICoreDispatcherSignal<TParameter>, TParameter>> TypeSafe<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.Interfaces)] TParameter>(Func<TParameter, Task> action)
            {
                if (action == null)
                    throw new ArgumentNullException(nameof(action));

                var invocator = new CoreDispatcherSignalAsyncInvocator<TParameter>(action);
                return new CoalesceSelector<ICoreDispatcherSignal<TParameter>, ComparerSelector<ICoreDispatcherSignal<TParameter>, TParameter>, CoreDispatcherSignalCache<TParameter>>(
                    _owner.GetSignalCache<TParameter>,
                    (signalCache, coalesceMode) => new CoreDispatcherSignal<TParameter>(_dispatcher, _owner._lockFactory, signalCache, invocator, coalesceMode),
                    (createDispatcherSignal, coalesceMode) => new ComparerSelector<ICoreDispatcherSignal<TParameter>, TParameter>(_owner, createDispatcherSignal, coalesceMode));
            }

        }

        /// <summary>
        /// The cast holds because CreateSignalCache always builds
        /// CoreDispatcherSignalCache&lt;TItem&gt; for the key typeof(TItem).
        /// </summary>
        private CoreDispatcherSignalCache<TItem> GetSignalCache<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.Interfaces)] TItem>()
        {
            return (CoreDispatcherSignalCache<TItem>)GetSignalCache(typeof(TItem));
        }

        private object GetSignalCache([DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.Interfaces)] Type typeOfItem)
        {
            // The first request per type builds the cache. Concurrent first requests may run
            // CreateSignalCache more than once, but all callers receive the single stored value.
            return _signalCacheByTypeOfItem.GetOrAdd(typeOfItem, CreateSignalCache);
        }

        /// <summary>
        /// CoreEditableTuple types get a tuple-aware comparer from the tuple comparer factory with
        /// every option left null. Other types get EqualityComparer&lt;T&gt;.Default, for example
        /// EqualityComparer&lt;int&gt;.Default for int. The comparer and the instance pool factory
        /// are then passed to the cache constructor.
        /// </summary>
        private object CreateSignalCache([DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.Interfaces)] Type typeOfItem)
        {
            object? comparerHandler;
            if (typeof(CoreEditableTuple).IsAssignableFrom(typeOfItem))
                comparerHandler = _tupleComparerFactory.CreateEqualityComparer(typeOfItem, null, null, null, null);
            else
                comparerHandler = GetDefaultEqualityComparerMethod.MakeGenericMethod(typeOfItem).Invoke(null, null);
            return CoreActivatorExtensions.CreateInstance(typeof(CoreDispatcherSignalCache<>).MakeGenericType(typeOfItem), _instancePoolFactory, comparerHandler);
        }

        /// <summary>
        /// Typed wrapper whose cast relies on CreateTupleInstancePool closing the pool method over
        /// the same TTuple.
        /// </summary>
        private ICoreInstancePool<TTuple> GetTupleInstancePool<TTuple>()
            where TTuple : CoreEditableTuple, new()
        {
            return (ICoreInstancePool<TTuple>)GetTupleInstancePool(typeof(TTuple));
        }

        private ICoreInstancePool GetTupleInstancePool(Type typeOfTuple)
        {
            return _tupleInstancePoolByTypeOfTuple.GetOrAdd(typeOfTuple, CreateTupleInstancePool);
        }

        /// <summary>
        /// Closes CreateInstancePool over the tuple type and invokes it on the stored pool factory
        /// with the shared argument array. Any exception from the reflected call reaches the caller
        /// through GetOrAdd.
        /// </summary>
        private ICoreInstancePool CreateTupleInstancePool(Type typeOfTuple)
        {
            return (ICoreInstancePool)_createInstancePoolMethodInfo
                .MakeGenericMethod(typeOfTuple)
                .Invoke(_instancePoolFactory, CreateTupleInstancePoolParameter);
        }

        #endregion // Internals
    }
}
