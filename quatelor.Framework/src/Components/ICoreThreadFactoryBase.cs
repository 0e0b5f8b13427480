/*
 * Combines the untyped and ThreadPriority-keyed enqueue contracts with the run-async, count,
 * emptiness and pool-thread queries, and adds a read-only ThreadNamePrefix.
 */
using quatelor.Framework.MemberTemplates;
using quatelor.Framework.Models;
using System.Threading;

namespace quatelor.Framework.Components
{
    public interface ICoreThreadFactoryBase
        : ICoreEnqueueTask,
        ICoreEnqueueTask<ThreadPriority>,
        ICoreRunAsyncTask<ThreadPriority>,
        ICoreCount,
        ICoreIsEmpty,
	    ICoreIsThreadPoolThread
	{
		string ThreadNamePrefix { get; }
	}
}
