using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Threading;

namespace quatelor.Framework.Models
{
    /// <summary>
    /// Generic implementation of <see cref="ICoreOwnerToken{TInstance}"/> with a token value of type <typeparamref name="TInstance"/>.
    /// WILL CALL <see cref="IDisposable"/> BY DEFAULT.
    /// </summary>
    /// <typeparam name="TInstance">The type representing to token value (aka the relayed instance type).</typeparam>
    internal sealed class CoreRelayToken<TInstance> : CoreOwnerToken, ICoreOwnerToken<TInstance>
    {
        /// <summary>
        /// Holds either an Action or an Action&lt;TInstance&gt;. Exchanging it with null makes the
        /// callback run at most once across threads.
        /// </summary>
        private volatile Delegate _callback;

        /// <summary>
        /// Gets the object represented by <typeparamref name="TInstance"/> that is ensured to be relayed.
        /// </summary>
        public TInstance Instance { [return: NotNull] get; private set; }

        internal CoreRelayToken([MaybeNull] TInstance instance, Action callback)
        {
            Instance = instance;
            _callback = callback;
        }

        internal CoreRelayToken([MaybeNull] TInstance instance, Action<TInstance> callback)
        {
            Instance = instance;
            _callback = callback;
        }

        /// <summary>
        /// Any other delegate type is silently ignored. A null callback simply does nothing.
        /// </summary>
        private static void Invoke(Delegate callback, TInstance instance)
        {
            switch (callback)
            {
                case Action action1:
                    action1.Invoke();
                    break;

                case Action<TInstance> action2:
                    action2.Invoke(instance);
                    break;
            }
        }

        protected override void Dispose(Boolean suppressExceptions)
        {
            Delegate callback = Interlocked.Exchange(ref _callback, null);

            if (callback == null)
                return;

            TInstance instance = Instance;
            // The instance is cleared before invoking, so after disposal Instance returns default
            // even if the callback throws.
            Instance = default;

            if (!suppressExceptions)
                Invoke(callback, instance);
            else
            {
                try
                {
                    Invoke(callback, instance);
                }
                
                // ReSharper disable once EmptyGeneralCatchClause
                catch { }
            }
        }

        /// <summary>
        /// After disposal this returns default, because Dispose has cleared Instance.
        /// </summary>
        public TInstance SkipDisposeOnFinalize()
        {
            // By calling GC.SuppressFinalize the runtime is ensured to not call finalizer
            base.SkipDisposeOnFinalize();

            // Return instance of this relayed
            return Instance;
        }
    }
}
