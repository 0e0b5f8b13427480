/*
 * Runs one parameterless callback when the token is disposed, at most once. Dispose takes the
 * callback out of the field atomically, so repeated or concurrent calls find null and return
 * without running it again.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Threading;

namespace quatelor.Framework.Models
{

    /// <summary>
    /// Non-generic implementation of <see cref="CoreOwnerToken"/> without a token value.
    /// WILL CALL <see cref="IDisposable"/> BY DEFAULT.
    /// </summary>
    internal sealed class CoreRelayToken : CoreOwnerToken
    {
        private volatile Action _callback;

        internal CoreRelayToken([NotNull] Action callback)
        {
            Debug.Assert(callback != null, nameof(callback) + " != null");

            _callback = callback;
        }

        protected override void Dispose(Boolean suppressExceptions)
        {
            // The field is cleared before the callback runs, so a callback that throws is still
            // never retried.
            Action callback = Interlocked.Exchange(ref _callback, null);

            if (callback == null)
                return;

            // Without suppression, callback exceptions reach the caller of Dispose.
            if (!suppressExceptions)
                callback();
            else
            {
                try
                {
                    callback();
                }

                // ReSharper disable once EmptyGeneralCatchClause
                catch { }
            }
        }
    }
}
