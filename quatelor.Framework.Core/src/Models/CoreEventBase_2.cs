/*
 * Keeps an event's subscriptions as an array of pooled bindings and calls them through per-method
 * invocators. Subscribing splits a delegate into its invocation list and adds or counts up one
 * binding per single delegate. Unsubscribing counts a binding down and hands it back to its pool
 * at zero. Additions and removals run between EnterLock and ExitLock and replace _bindings with a
 * new array, so Invoke and InvokeAsync iterate whatever array they read without locking. Dead
 * bindings seen during invocation trigger a cleanup pass, and OnGotHandler or OnLostHandler fire
 * after the lock is released.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

using quatelor.Framework.Components;
using quatelor.Framework.Enums;

namespace quatelor.Framework.Models
{
    /// <summary>
    /// Event over bindings: each handler is stored as a binding (weak, strong or static) and called
    /// through the invocator of its method, so interrupts can intercept each call. Adding the same
    /// handler again raises its count instead of adding a second binding. With a lock factory the
    /// event is thread-safe; invocations work on a snapshot of the bindings.
    /// </summary>
    internal abstract class CoreEventBase<TEventHandler, TEventArgs>
        : CoreEventBase, ICoreGenericEvent<TEventHandler, TEventArgs>, ICoreNonGenericEvent
        where TEventHandler : Delegate
    {
        #region Fields

        private readonly CoreEventMethodInvocatorProvider _eventMethodInvocatorProvider;
        private readonly ICoreInstancePool<CoreStaticEventBinding> _staticEventBindingInstancePool;
        private readonly ICoreInstancePoolBase<CoreEventBinding> _eventBindingInstancePool;
        /// <summary>
        /// Null when the constructor without a lock factory is used. EnterLock and ExitLock then do
        /// nothing, and IsThreadSafe reports false.
        /// </summary>
        private readonly CoreExclusiveLockSlim? _lock;

        /// <summary>
        /// Never resized in place. Additions and removals build a new array and assign it, so a
        /// reader that already holds the old array keeps a stable snapshot.
        /// </summary>
        private CoreEventBinding[] _bindings = [];

        #endregion

        #region Construction

        protected CoreEventBase(
            CoreEventMethodInvocatorProvider eventMethodInvocatorProvider,
            ICoreInstancePool<CoreStaticEventBinding> staticEventBindingInstancePool,
            ICoreInstancePoolBase<CoreEventBinding> eventBindingInstancePool)
        {
            _eventMethodInvocatorProvider = eventMethodInvocatorProvider ?? throw new ArgumentNullException(nameof(eventMethodInvocatorProvider));
            _staticEventBindingInstancePool = staticEventBindingInstancePool ?? throw new ArgumentNullException(nameof(staticEventBindingInstancePool));
            _eventBindingInstancePool = eventBindingInstancePool ?? throw new ArgumentNullException(nameof(eventBindingInstancePool));
        }

        /// <summary>
        /// The thread-safe variant: every change of the bindings happens under a lock.
        /// </summary>
        protected CoreEventBase(
            ICoreLockFactory lockFactory,
            CoreEventMethodInvocatorProvider eventMethodInvocatorProvider,
            ICoreInstancePool<CoreStaticEventBinding> staticEventBindingInstancePool,
            ICoreInstancePoolBase<CoreEventBinding> eventBindingInstancePool)
            : this(eventMethodInvocatorProvider, staticEventBindingInstancePool, eventBindingInstancePool)
        {
            if (lockFactory is null)
            {
                throw new ArgumentNullException(nameof(lockFactory));
            }

            _lock = lockFactory.CreateExclusiveLock();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Reports Weak only when the pool for non-static bindings is a pool of weak bindings. Any
        /// other pool counts as Strong.
        /// </summary>
        public override eCoreEventImplementation EventImplementation
            => _eventBindingInstancePool is ICoreInstancePoolBase<CoreWeakEventBinding>
                ? eCoreEventImplementation.Weak
                : eCoreEventImplementation.Strong;

        public override bool IsThreadSafe => _lock is not null;

        public ICoreNonGenericEvent NonGeneric => this;

        #endregion

        #region Subscription

        public void AddHandler(TEventHandler handler) => AddDelegate(handler, null);

        public void AddHandler(TEventHandler handler, object customSender) => AddDelegate(handler, customSender);

        public void RemoveHandler(TEventHandler handler) => RemoveDelegate(handler, null);

        public void RemoveHandler(TEventHandler handler, object customSender) => RemoveDelegate(handler, customSender);

        void ICoreNonGenericEvent.AddHandler(Delegate handler) => AddDelegate(handler, null);

        void ICoreNonGenericEvent.AddHandler(Delegate handler, object customSender) => AddDelegate(handler, customSender);

        void ICoreNonGenericEvent.RemoveHandler(Delegate handler) => RemoveDelegate(handler, null);

        void ICoreNonGenericEvent.RemoveHandler(Delegate handler, object customSender) => RemoveDelegate(handler, customSender);

        private void AddDelegate(Delegate handler, object? customSender)
        {
            if (handler is null)
            {
                throw new ArgumentNullException(nameof(handler));
            }

            // Computed inside the lock but acted on after it, so OnGotHandler runs without holding
            // the lock.
            bool gotHandler;
            EnterLock();
            try
            {
                bool hadHandlers = _bindings.Length != 0;
                // A multicast delegate is split so each target and method pair gets its own
                // binding. Adding a delegate that combines A and B creates or counts up two
                // bindings.
                foreach (Delegate single in handler.GetInvocationList())
                {
                    AddBinding(single.Target, single.Method, customSender);
                }

                // True only on the transition from no bindings to at least one. Adding to an event
                // that already had handlers does not report it again.
                gotHandler = !hadHandlers && _bindings.Length != 0;
                HasHandlers = _bindings.Length != 0;
            }
            finally
            {
                ExitLock();
            }

            if (gotHandler)
            {
                OnGotHandler();
            }
        }

        private void AddBinding(object? target, MethodInfo method, object? customSender)
        {
            CoreEventBinding[] bindings = _bindings;
            foreach (CoreEventBinding existing in bindings)
            {
                if (existing.IsMatch(target, method, customSender))
                {
                    // The same target, method and custom sender mean a repeat subscription. The
                    // existing binding's count goes from 1 to 2 instead of a second binding being
                    // added.
                    existing.Count++;
                    return;
                }
            }

            // The invocator is created (or taken from the cache) before a binding is taken from
            // its pool, so a handler of the wrong shape fails without losing a binding.
            CoreEventMethodInvocator invocator = _eventMethodInvocatorProvider.GetInvocator<TEventArgs>(method);
            // Static methods take a binding from the static pool and get a null target. Instance
            // methods use the configured binding pool.
            CoreEventBinding binding = method.IsStatic
                ? _staticEventBindingInstancePool.GetInstance()
                : _eventBindingInstancePool.GetInstance();
            binding.Init(method.IsStatic ? null : target, method, customSender, invocator);

            // The new array is one longer, keeps the old order and puts the new binding last, so
            // handlers are called in subscription order.
            CoreEventBinding[] result = new CoreEventBinding[bindings.Length + 1];
            bindings.CopyTo(result, 0);
            result[bindings.Length] = binding;
            _bindings = result;
        }

        private void RemoveDelegate(Delegate handler, object? customSender)
        {
            if (handler is null)
            {
                throw new ArgumentNullException(nameof(handler));
            }

            bool lostHandler;
            EnterLock();
            try
            {
                bool hadHandlers = _bindings.Length != 0;
                foreach (Delegate single in handler.GetInvocationList())
                {
                    // For static methods the target is passed as null, matching the null target
                    // stored for them when the binding was initialized.
                    RemoveBinding(single.Method.IsStatic ? null : single.Target, single.Method, customSender);
                }

                lostHandler = hadHandlers && _bindings.Length == 0;
                HasHandlers = _bindings.Length != 0;
            }
            finally
            {
                ExitLock();
            }

            if (lostHandler)
            {
                OnLostHandler();
            }
        }

        private void RemoveBinding(object? target, MethodInfo method, object? customSender)
        {
            CoreEventBinding[] bindings = _bindings;
            for (int i = 0; i < bindings.Length; i++)
            {
                CoreEventBinding binding = bindings[i];
                if (!binding.IsMatch(target, method, customSender))
                {
                    continue;
                }

                // Each removal undoes one addition. A handler added twice needs two removals, with
                // the count going from 2 to 1 and then from 1 to 0.
                if (--binding.Count > 0)
                {
                    return;
                }

                // The binding is released only after it is out of the array, and only the first
                // matching binding is touched. A handler that was never added is ignored.
                RemoveAt(bindings, i);
                binding.Release();
                return;
            }
        }

        private void RemoveAt(CoreEventBinding[] bindings, int index)
        {
            CoreEventBinding[] result = new CoreEventBinding[bindings.Length - 1];
            // Copies the items before and after the index around the gap. Removing index 1 from
            // [A, B, C] copies A, then C, giving [A, C].
            Array.Copy(bindings, 0, result, 0, index);
            Array.Copy(bindings, index + 1, result, index, bindings.Length - index - 1);
            _bindings = result;
        }

        protected override void RemoveDeadEventBindings()
        {
            bool lostHandler;
            EnterLock();
            try
            {
                bool hadHandlers = _bindings.Length != 0;
                // Stays null while every binding checked so far is alive. When nothing is dead, no
                // list is built and _bindings is left as it is.
                List<CoreEventBinding>? alive = null;
                CoreEventBinding[] bindings = _bindings;
                for (int i = 0; i < bindings.Length; i++)
                {
                    if (bindings[i].IsAlive)
                    {
                        alive?.Add(bindings[i]);
                        continue;
                    }

                    // At the first dead binding, the list starts with the alive bindings before
                    // it. Later alive ones are appended by the branch above.
                    alive ??= new List<CoreEventBinding>(bindings[..i]);
                    bindings[i].Release();
                }

                if (alive is not null)
                {
                    _bindings = alive.ToArray();
                }

                // Cleanup can also empty the event, for example when the only handler's target is
                // gone. It then reports the loss like an explicit removal.
                lostHandler = hadHandlers && _bindings.Length == 0;
                HasHandlers = _bindings.Length != 0;
            }
            finally
            {
                ExitLock();
            }

            if (lostHandler)
            {
                OnLostHandler();
            }
        }

        #endregion

        #region Invocation

        public void Invoke(object sender, TEventArgs e)
        {
            bool hasDeadBindings = false;
            // Reads the current array once without locking. Subscriptions made during the loop are
            // not called until the next invocation.
            foreach (CoreEventBinding binding in _bindings)
            {
                // A binding whose target is gone, or whose invocator does not handle this argument
                // type, is skipped and marks the event for cleanup.
                if (!binding.TryGetLiveTarget(out object? target) || binding.Invocator is not CoreEventMethodInvocator<TEventArgs> invocator)
                {
                    hasDeadBindings = true;
                    continue;
                }

                // A custom sender given at subscription replaces the sender passed to Invoke, for
                // that binding only.
                invocator.InvokeTargetMethod(target!, binding.CustomSender ?? sender, e, binding.Count);
            }

            if (hasDeadBindings)
            {
                RemoveDeadEventBindings();
            }
        }

        public async ValueTask InvokeAsync(object sender, TEventArgs e, CancellationToken cancellationToken = default)
        {
            bool hasDeadBindings = false;
            foreach (CoreEventBinding binding in _bindings)
            {
                if (!binding.TryGetLiveTarget(out object? target) || binding.Invocator is not CoreEventMethodInvocator<TEventArgs> invocator)
                {
                    hasDeadBindings = true;
                    continue;
                }

                // Handlers run one after another, since each awaited call completes before the
                // next binding is processed. The token is passed to every call.
                await invocator.InvokeTargetMethodAsync(target!, binding.CustomSender ?? sender, e, binding.Count, cancellationToken).ConfigureAwait(false);
            }

            if (hasDeadBindings)
            {
                RemoveDeadEventBindings();
            }
        }

        void ICoreNonGenericEvent.Invoke(object sender, object e) => Invoke(sender, (TEventArgs)e);

        ValueTask ICoreNonGenericEvent.InvokeAsync(object sender, object e, CancellationToken cancellationToken) => InvokeAsync(sender, (TEventArgs)e, cancellationToken);

        #endregion

        #region Lock

        private void EnterLock() => _lock?.EnterLock();

        private void ExitLock() => _lock?.ExitLock();

        #endregion
    }
}
