using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Threading;

namespace quatelor.Framework.Models
{
    /// <summary>
    /// Generic implementation of <see cref="ICoreOwnerToken{TInstance}"/> with a relay type of <typeparamref name="TClass"/> which must be a child class of <typeparamref name="TInterface"/>.
    /// </summary>
    /// <typeparam name="TInterface">The interface to raise this simplified relay token to.</typeparam>
    /// <typeparam name="TClass">The type of child class the value must have.</typeparam>
    internal sealed class CoreRelayToken<TInterface, TClass> : CoreOwnerToken, ICoreOwnerToken<TInterface> where TClass : TInterface
    {
        private TClass _instance;
        /// <summary>
        /// The callback is the once-only guard, so a null callback passed to the constructor makes
        /// Dispose do nothing at all.
        /// </summary>
        private volatile Action<TClass> _callback;

        public TInterface Instance
        {
            [return: NotNull]
            get => _instance;
        }

        internal CoreRelayToken(TClass instance, Action<TClass> callback)
        {
            _instance = instance;
            _callback = callback;
        }

        protected override void Dispose(Boolean suppressExceptions)
        {
            // ReSharper disable once PossibleInvalidOperationException
            Action<TClass> callback = Interlocked.Exchange(ref _callback, null);

            if (callback == null)
                return;

            TClass instance = _instance;
            // The reference is released before the callback runs, so Instance reads default
            // afterwards whether or not the callback succeeds.
            _instance = default;

            if (!suppressExceptions)
                callback(instance);
            else
            {
                try
                {
                    callback(instance);
                }
                // ReSharper disable once EmptyGeneralCatchClause
                catch { }
            }
        }

        /// <summary>
        /// Returns the current instance, which is default once the token has been disposed.
        /// </summary>
        public TInterface SkipDisposeOnFinalize()
        {
            // By calling GC.SuppressFinalize the runtime is ensured to not call finalizer
            base.SkipDisposeOnFinalize();

            // Return instance of this relayed
            return Instance;   
        }
    }
}
