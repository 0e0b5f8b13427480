using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Threading;

namespace quatelor.Framework.Models
{
    /// <summary>
    /// Generic implementation of <see cref="ICoreOwnerToken{TInstance}"/> with a key of type <typeparamref name="TKey"/> and an instance of type <typeparamref name="TInstance"/>.
    /// </summary>
    /// <typeparam name="TKey">The type that represents the unique key of the relay.</typeparam>
    /// <typeparam name="TInstance">The type that represents the instance to this token.</typeparam>
    internal sealed class CoreRelayKeyToken<TKey, TInstance> : CoreOwnerToken, ICoreOwnerToken<TInstance>
    {
        private TKey _key;
        private volatile Int32 _disposeFlag;
        private Delegate _callback;

        /// <summary>
        /// Gets the instance to this token.
        /// </summary>
        public TInstance Instance { [return: NotNull] get; private set; }

        internal CoreRelayKeyToken([NotNull] TKey key, TInstance instance, [NotNull] Action<TKey, TInstance> callback)
        {
            Instance = instance;
            _key = key;
            _callback = callback;
            _disposeFlag = 0;
        }

        internal CoreRelayKeyToken([NotNull] TKey key, TInstance instance, [NotNull] Action<TKey> callback)
        {
            Instance = instance;
            _key = key;
            _callback = callback;
            _disposeFlag = 0;
        }

        private static void Invoke(Delegate callback, TKey key, TInstance instance)
        {
            switch (callback)
            {
                case Action<TKey, TInstance> action1:
                    action1.Invoke(key, instance);
                    break;

                case Action<TKey> action2:
                    action2.Invoke(key);
                    break;

                default:
                    // ReSharper disable InvertIf
#if DEBUG
                    // ReSharper disable once LocalizableElement
                    Debug.WriteLine("WARNING! No callback (null) or invalid callback delegate set!");

                    if (Debugger.IsAttached)
                        Debugger.Break();
#endif
                    break;
            }
        }

        protected override void Dispose(Boolean suppressExceptions)
        {
            // ReSharper disable once InvertIf
            if (Interlocked.CompareExchange(ref _disposeFlag, 1, 0) != 0)
                return;

            Delegate callback = _callback;
            TKey key = _key;
            TInstance instance = Instance;

            _callback = null;
            _key = default;
            Instance = default;

            if (!suppressExceptions)
                Invoke(callback, key, instance);
            else
            {
                try
                {
                    Invoke(callback, key, instance);
                }
                // ReSharper disable once EmptyGeneralCatchClause
                catch { }
            }
        }

        [return: NotNull]
        public TInstance SkipDisposeOnFinalize()
        {
            // By calling GC.SuppressFinalize the runtime is ensured to not call finalizer
            base.SkipDisposeOnFinalize();

            // Return instance of this relayed
            return Instance;
        }
    }
}
