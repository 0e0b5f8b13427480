/*
 * Extends the base thread factory contract with access to a default and a system thread pool. It
 * also creates dedicated thread factories, dedicated thread pools and task queues. Priorities are
 * expressed with eCorePriority5, and every creation method defaults to Medium.
 */
using quatelor.Framework.Enums;
using quatelor.Framework.MemberTemplates;
using quatelor.Framework.Models;
using System;
using System.Threading;

namespace quatelor.Framework.Components
{
    public interface ICoreThreadFactory : ICoreThreadFactoryBase
    {
		ICoreThreadPool DefaultThreadPool { get; }
		ICoreSystemThreadPool SystemThreadPool { get; }

		ICoreDedicatedThreadFactory CreateDedicatedThreadFactory(NCObject p0 = null, string threadNamePrefix = null);
		/// <summary>
		/// Both thread-count bounds default to 0, threadPriority defaults to Normal, and
		/// threadAutoDisposeDelay is nullable with no default delay.
		/// </summary>
		ICoreDedicatedThreadPool CreateDedicatedThreadPool(NCObject p0 = null, eCorePriority5 defaultPriority = eCorePriority5.Medium, int? initialCapacityPerPriority = null, ThreadPriority threadPriority = ThreadPriority.Normal, int threadCountMin = 0, int threadCountMax = 0, string threadNamePrefix = null, TimeSpan? threadAutoDisposeDelay = null);
		/// <summary>
		/// A task queue can sit over any ICoreEnqueueOne&lt;ICoreTask&gt; target, such as a thread
		/// pool, or over a SynchronizationContext in the next overload.
		/// </summary>
		ICoreTaskQueue CreateTaskQueue(ICoreEnqueueOne<ICoreTask> threadPool, NCObject p1 = null, eCorePriority5 defaultPriority = eCorePriority5.Medium, int? initialCapacityPerPriority = null);
		ICoreTaskQueue CreateTaskQueue(SynchronizationContext context, NCObject p1 = null, eCorePriority5 defaultPriority = eCorePriority5.Medium, int? initialCapacityPerPriority = null);
		/// <summary>
		/// maxNumberOfParallelTasks defaults to 1, so a throttled queue created without that
		/// argument is capped at one.
		/// </summary>
		ICoreThrottledTaskQueue CreateThrottledTaskQueue(ICoreEnqueueOne<ICoreTask> threadPool, NCObject p1 = null, eCorePriority5 defaultPriority = eCorePriority5.Medium, int? initialCapacityPerPriority = null, int maxNumberOfParallelTasks = 1);

		string FilterThreadNamePrefix(string prefix, string fallbackValue);
	}
}
