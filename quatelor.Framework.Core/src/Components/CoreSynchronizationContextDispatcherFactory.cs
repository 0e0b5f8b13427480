using System.Threading;
using quatelor.Framework.Enums;
using quatelor.Framework.Helpers;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components;

/// <summary>
/// Creates explicit dispatchers backed by one caller-supplied <see cref="SynchronizationContext"/>.
/// </summary>
public sealed class CoreSynchronizationContextDispatcherFactory : ICoreSynchronizationContextDispatcherFactory
{
	private readonly ICoreTaskFactory _taskFactory;
	private readonly ICoreTaskScheduler _taskScheduler;
	private readonly ICoreOwnerTokenFactory _tokenFactory;
	private readonly ICoreDispatcherSignalFactory _dispatcherSignalFactory;
	private readonly ICoreLockFactory _lockFactory;
	private readonly ICoreCollectionFactory _collectionFactory;
	private readonly ICoreSystemTimeProvider _systemTimeProvider;

	/// <summary>
	/// Initializes a new instance of the <see cref="CoreSynchronizationContextDispatcherFactory"/> class.
	/// </summary>
	/// <param name="taskFactory">The task factory used for BASE-style routed dispatcher work.</param>
	/// <param name="taskScheduler">The root task scheduler selected for dispatcher execution.</param>
	/// <param name="tokenFactory">The token factory used to manage factory-owned dispatcher resources.</param>
	/// <param name="dispatcherSignalFactory">The signal factory used by dispatcher internals.</param>
	/// <param name="lockFactory">The lock factory used by dispatcher internals.</param>
	/// <param name="collectionFactory">The collection factory used by dispatcher internals.</param>
	/// <param name="systemTimeProvider">The time provider used by lifecycle synchronization.</param>
	/// <exception cref="ArgumentNullException">Any required dependency is <c>null</c>.</exception>
	public CoreSynchronizationContextDispatcherFactory(
		ICoreTaskFactory taskFactory,
		ICoreTaskScheduler taskScheduler,
		ICoreOwnerTokenFactory tokenFactory,
		ICoreDispatcherSignalFactory dispatcherSignalFactory,
		ICoreLockFactory lockFactory,
		ICoreCollectionFactory collectionFactory,
		ICoreSystemTimeProvider systemTimeProvider)
	{
		if (taskFactory is null)
			throw new ArgumentNullException(nameof(taskFactory));

		if (taskScheduler is null)
			throw new ArgumentNullException(nameof(taskScheduler));

		if (tokenFactory is null)
			throw new ArgumentNullException(nameof(tokenFactory));

		if (dispatcherSignalFactory is null)
			throw new ArgumentNullException(nameof(dispatcherSignalFactory));

		if (lockFactory is null)
			throw new ArgumentNullException(nameof(lockFactory));

		if (collectionFactory is null)
			throw new ArgumentNullException(nameof(collectionFactory));

		if (systemTimeProvider is null)
			throw new ArgumentNullException(nameof(systemTimeProvider));

		_taskFactory = taskFactory;
		_taskScheduler = taskScheduler;
		_tokenFactory = tokenFactory;
		_dispatcherSignalFactory = dispatcherSignalFactory;
		_lockFactory = lockFactory;
		_collectionFactory = collectionFactory;
		_systemTimeProvider = systemTimeProvider;
	}

	/// <summary>
	/// Creates a non-generic explicit dispatcher backed by <paramref name="synchronizationContext"/>.
	/// </summary>
	/// <param name="synchronizationContext">The synchronization context used by the runner.</param>
	/// <param name="a">The optional associated object supplied for one-argument BASE call-shape compatibility.</param>
	/// <param name="initialCapacityPerPriority">The initial capacity for each dispatcher priority bucket.</param>
	/// <returns>An owner token tracking the explicit dispatcher and its runner.</returns>
	/// <exception cref="ArgumentNullException"><paramref name="synchronizationContext"/> is <c>null</c>.</exception>
	public ICoreOwnerToken<ICoreThreadDispatcher> CreateDispatcher(
		SynchronizationContext synchronizationContext,
		NCObject? a = null,
		int? initialCapacityPerPriority = null)
	{
		// The runner is created before the dispatcher. If dispatcher or token construction fails,
		// the catch disposes the runner so it does not leak.
		var (runnerOwner, runner) = CreateRunner(synchronizationContext);
		try
		{
			var instance = new CoreThreadDispatcher(
				_taskFactory,
				_taskScheduler,
				_tokenFactory,
				_dispatcherSignalFactory,
				_lockFactory,
				_collectionFactory,
				runner,
				a,
				initialCapacityPerPriority);
			// The returned token disposes the runner owner together with the dispatcher, so the
			// caller owns both through this one token.
			return _tokenFactory.DisposeToken
				.WithInstance<ICoreThreadDispatcher>(instance)
				.Dispose(runnerOwner)
				.Create();
		}
		catch
		{
			// Disposal happens only on failure. On success, ownership of runnerOwner has moved
			// into the returned token.
			runnerOwner.Dispose();
			throw;
		}
	}

	/// <summary>
	/// Creates a typed explicit dispatcher backed by <paramref name="synchronizationContext"/>.
	/// </summary>
	/// <param name="synchronizationContext">The synchronization context used by the runner.</param>
	/// <param name="a">The optional associated object supplied for one-argument BASE call-shape compatibility.</param>
	/// <param name="initialCapacityPerPriority">The initial capacity for each dispatcher priority bucket.</param>
	/// <param name="getDefaultPriority">The configured default priority factory for the new typed dispatcher.</param>
	/// <param name="getNextHigherPriority">The optional priority escalation callback for the new typed dispatcher.</param>
	/// <param name="priorityComparer">The optional comparer for the new typed dispatcher priorities.</param>
	/// <param name="priorityEqualityComparer">The optional equality comparer for the new typed dispatcher priorities.</param>
	/// <returns>An owner token tracking the explicit typed dispatcher and its runner.</returns>
	/// <exception cref="ArgumentNullException"><paramref name="synchronizationContext"/> is <c>null</c>.</exception>
	/// <exception cref="ArgumentNullException">No default-priority factory was supplied for a non-BASE enum priority type.</exception>
	public ICoreOwnerToken<ICoreThreadDispatcher<TPriority>> CreateDispatcher<TPriority>(
		SynchronizationContext synchronizationContext,
		NCObject? a = null,
		int? initialCapacityPerPriority = null,
		Func<TPriority>? getDefaultPriority = null,
		Func<TPriority, (bool Success, TPriority NextPriority)>? getNextHigherPriority = null,
		IComparer<TPriority>? priorityComparer = null,
		IEqualityComparer<TPriority>? priorityEqualityComparer = null)
	{
		// A caller-supplied factory is kept. For the framework priority enum the default is
		// Normal; for any other type it stays null, and the dispatcher constructor is documented
		// to throw in that case.
		getDefaultPriority ??= typeof(TPriority) == typeof(eCoreDispatcherPriority)
			? (static () => (TPriority)(object)eCoreDispatcherPriority.Normal)
			: null;
		// Runner creation happens after the default-priority setup, which cannot fail, and before
		// the try block that cleans up the runner.
		var (runnerOwner, runner) = CreateRunner(synchronizationContext);
		try
		{
			var instance = new CoreThreadDispatcher<TPriority>(
				_taskFactory,
				_taskScheduler,
				_tokenFactory,
				_dispatcherSignalFactory,
				_lockFactory,
				_collectionFactory,
				runner,
				a,
				initialCapacityPerPriority,
				getDefaultPriority,
				getNextHigherPriority,
				priorityComparer,
				priorityEqualityComparer);
			return _tokenFactory.DisposeToken
				.WithInstance<ICoreThreadDispatcher<TPriority>>(instance)
				.Dispose(runnerOwner)
				.Create();
		}
		catch
		{
			runnerOwner.Dispose();
			throw;
		}
	}

	/// <summary>
	/// Creates a typed explicit dispatcher from a non-empty snapshot of <paramref name="priorities"/> backed by <paramref name="synchronizationContext"/>.
	/// </summary>
	/// <param name="synchronizationContext">The synchronization context used by the runner.</param>
	/// <param name="priorities">The non-empty finite priority set copied as the instance-owned ascending-order list.</param>
	/// <param name="a">The optional associated object supplied for one-argument BASE call-shape compatibility.</param>
	/// <param name="initialCapacityPerPriority">The initial capacity for each dispatcher priority bucket.</param>
	/// <param name="getDefaultPriority">The configured default priority factory for the new typed dispatcher.</param>
	/// <param name="priorityComparer">The optional comparer used to validate <paramref name="priorities"/> and sort the instance-owned priority list. When omitted, <see cref="CoreThreadDispatcher{TPriority}"/> uses <see cref="Comparer{T}.Default"/>.</param>
	/// <param name="priorityEqualityComparer">The optional equality comparer for the new typed dispatcher priorities.</param>
	/// <returns>An owner token tracking the explicit typed dispatcher and its runner.</returns>
	/// <exception cref="ArgumentNullException"><paramref name="synchronizationContext"/> is <c>null</c>.</exception>
	/// <exception cref="ArgumentNullException"><paramref name="priorities"/> is <c>null</c>.</exception>
	/// <exception cref="ArgumentNullException">No default-priority factory was supplied for a non-BASE enum priority type.</exception>
	public ICoreOwnerToken<ICoreThreadDispatcher<TPriority>> CreateDispatcher<TPriority>(
		SynchronizationContext synchronizationContext,
		IEnumerable<TPriority> priorities,
		NCObject? a = null,
		int? initialCapacityPerPriority = null,
		Func<TPriority>? getDefaultPriority = null,
		IComparer<TPriority>? priorityComparer = null,
		IEqualityComparer<TPriority>? priorityEqualityComparer = null)
	{
		// Priorities are checked before the runner exists, so a null argument needs no cleanup.
		if (priorities is null)
			throw new ArgumentNullException(nameof(priorities));

		var (runnerOwner, runner) = CreateRunner(synchronizationContext);
		try
		{
			var instance = new CoreThreadDispatcher<TPriority>(
				_taskFactory,
				_taskScheduler,
				_tokenFactory,
				_dispatcherSignalFactory,
				_lockFactory,
				_collectionFactory,
				runner,
				priorities,
				a,
				initialCapacityPerPriority,
				getDefaultPriority,
				priorityComparer,
				priorityEqualityComparer);
			return _tokenFactory.DisposeToken
				.WithInstance<ICoreThreadDispatcher<TPriority>>(instance)
				.Dispose(runnerOwner)
				.Create();
		}
		catch
		{
			runnerOwner.Dispose();
			throw;
		}
	}

	/// <summary>
	/// The runner is wrapped in a dummy token. Its disposal is not driven through this token
	/// directly but through the owning dispose token built by the caller.
	/// </summary>
	private ICoreOwnerToken<CoreSynchronizationContextDispatcherRunner> CreateRunner(SynchronizationContext synchronizationContext)
	{
		var runner = new CoreSynchronizationContextDispatcherRunner(_lockFactory, _systemTimeProvider, synchronizationContext);
		return _tokenFactory.DummyToken
			.WithInstance(runner)
			.Create();
	}
}
