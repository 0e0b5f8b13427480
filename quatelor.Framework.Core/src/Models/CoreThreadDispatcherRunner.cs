/*
 * Base for runners that a dispatcher signals with the number of tasks it enqueued; it holds the
 * adapter from which the runner pulls its tasks, and that adapter can be set only once.
 */
using System.Diagnostics;

using quatelor.Framework.Exceptions;

namespace quatelor.Framework.Models {

    public abstract class CoreThreadDispatcherRunner {

        #region Fields

        private ICoreThreadDispatcherRunnerAdapter? _adapter;

        #endregion Fields

        public abstract void Signal(int numberOfEnqueuedTasks);

        protected bool HasAdapter => _adapter is not null;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected internal ICoreThreadDispatcherRunnerAdapter Adapter {
            // Reading the adapter before it is assigned throws instead of returning null.
            get => _adapter ?? throw new CoreInvalidOperationException(this, nameof(Adapter));
            internal set {
                if (value is null) {
                    throw new ArgumentNullException(nameof(value));
                }
                // CompareExchange makes the assignment atomic: any second assignment, even a
                // concurrent one, finds a non-null value and throws.
                if (Interlocked.CompareExchange(ref _adapter, value, null) is not null) {
                    throw new CoreInvalidOperationException(this, nameof(Adapter));
                }
            }
        }

        protected CoreThreadDispatcherRunner() {
            _adapter = null;
        }
    }
}
