using quatelor.Framework.Exceptions;
using quatelor.Framework.Helpers;
using quatelor.Framework.Models;
using System.Threading;

namespace quatelor.Framework.Components;

/// <summary>
/// Creates explicit dispatchers that run their queue loop on a dedicated managed thread.
/// </summary>
public sealed class CoreSystemDispatcherFactory : CoreThreadDispatcherFactory, ICoreSystemDispatcherFactory
{
	private readonly ICoreThreadFactoryBase _threadFactory;
	private readonly ThreadPriority? _threadPriority;

	/// <summary>
	/// Initializes a new instance of the <see cref="CoreSystemDispatcherFactory"/> class.
	/// </summary>
	/// <param name="taskFactory">The task factory used for BASE-style routed dispatcher work.</param>
	/// <param name="taskScheduler">The root task scheduler selected for dispatcher execution.</param>
	/// <param name="tokenFactory">The token factory used to manage factory-owned dispatcher resources.</param>
	/// <param name="dispatcherSignalFactory">The signal factory used by dispatcher internals.</param>
	/// <param name="lockFactory">The lock factory used by dispatcher internals.</param>
	/// <param name="collectionFactory">The collection factory used by dispatcher internals.</param>
	/// <param name="systemTimeProvider">The time provider used by lifecycle synchronization.</param>
	/// <param name="threadPool">The longevity-limiting barrier used while starting the dedicated runner thread.</param>
	/// <param name="threadFactory">The thread factory used to create the dedicated runner thread factory.</param>
	/// <param name="a">The optional associated object supplied for one-argument BASE call-shape compatibility.</param>
	/// <param name="threadNamePrefix">The optional diagnostic name prefix for the runner thread.</param>
	/// <param name="threadPriority">The optional priority for the dispatcher runner thread.</param>
	/// <exception cref="ArgumentNullException">Any required dependency is <c>null</c>.</exception>
	public CoreSystemDispatcherFactory(
		ICoreTaskFactory taskFactory,
		ICoreSystemTaskScheduler taskScheduler,
		ICoreOwnerTokenFactory tokenFactory,
		ICoreDispatcherSignalFactory dispatcherSignalFactory,
		ICoreLockFactory lockFactory,
		ICoreCollectionFactory collectionFactory,
		ICoreSystemTimeProvider systemTimeProvider,
		ICoreSystemThreadPool threadPool,
		ICoreThreadFactory threadFactory,
		NCObject? a = null,
		string? threadNamePrefix = null,
		ThreadPriority? threadPriority = null)
		: base(
			taskFactory,
			taskScheduler,
			tokenFactory,
			dispatcherSignalFactory,
			lockFactory,
			collectionFactory,
			systemTimeProvider,
			threadPool)
	{
		if (threadFactory is null)
			throw new ArgumentNullException(nameof(threadFactory));

		// A null or unusable prefix is replaced with a default built from the class name, through
		// the thread factory's filter.
		_threadFactory = threadFactory.CreateDedicatedThreadFactory(
			null,
			threadFactory.FilterThreadNamePrefix(threadNamePrefix, nameof(CoreSystemDispatcherFactory) + ".Thread"));
		_threadPriority = threadPriority;
	}

	/// <summary>
	/// Starts one dedicated runner action on the configured thread factory.
	/// </summary>
	/// <param name="run">The runner action to execute.</param>
	protected override void StartDedicatedRunner(Action run)
	{
		// With no configured priority, the thread factory's own default priority applies.
		if (_threadPriority.HasValue)
		{
			_threadFactory.Enqueue(_threadPriority.Value, run);
			return;
		}

		_threadFactory.Enqueue(run);
	}
}
