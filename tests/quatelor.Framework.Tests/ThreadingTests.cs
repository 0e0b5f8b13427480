using System.Collections.Concurrent;
using quatelor.Framework.Components;
using quatelor.Framework.Enums;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Models;
using Xunit;

namespace quatelor.Framework.Tests;

/// <summary>
/// Tasks, dispatchers, locks and sequence tracking, each resolved from the started
/// framework.
/// </summary>
public sealed class ThreadingTests
{
	private readonly ICoreIOCFactory _factory = TestFramework.Factory;

	[Fact]
	public async Task TaskRunsOnThePoolAndReturnsItsResult()
	{
		var taskFactory = _factory.GetInstanceOf<ICoreTaskFactory>();
		var pool = _factory.GetInstanceOf<ICoreThreadFactory>().DefaultThreadPool;
		Assert.Equal(21, await taskFactory.EnqueueAsync(() => pool.IsThreadPoolThread() ? 21 : 0, pool));
		var threadFactory = _factory.GetInstanceOf<ICoreThreadFactory>();
		Assert.True(await threadFactory.RunAsync(ThreadPriority.Normal, () => threadFactory.IsThreadPoolThread()));
		Assert.False(threadFactory.IsThreadPoolThread());
		await Assert.ThrowsAsync<InvalidOperationException>(() => taskFactory.EnqueueAsync((Func<int>)(() => throw new InvalidOperationException()), pool));

		var scheduler = _factory.GetInstanceOf<ICoreTaskScheduler>();
		var runs = new SemaphoreSlim(0);
		using (scheduler.Register(eCorePriority5.Medium, () => { runs.Release(); }, interval: TimeSpan.FromMilliseconds(10)))
		{
			Assert.True(await runs.WaitAsync(5000));
			// Switching the operator keeps the registration running.
			scheduler.OperatorMode = eCoreTaskSchedulerOperatorMode.HighPrecision;
			Assert.True(await runs.WaitAsync(5000));
			Assert.True(await runs.WaitAsync(5000));
			scheduler.OperatorMode = eCoreTaskSchedulerOperatorMode.LowSystemLoad;
		}
	}

	[Fact]
	public async Task DispatcherRunsQueuedWorkInOrderOnItsThread()
	{
		using var dispatcherToken = _factory.GetInstanceOf<ICoreThreadDispatcherFactory>().CreateDispatcher();
		var dispatcher = dispatcherToken.Instance;
		var order = new ConcurrentQueue<int>();
		var threads = new ConcurrentBag<int>();
		for (var i = 1; i <= 5; i++)
		{
			var n = i;
			dispatcher.Enqueue(() => { order.Enqueue(n); threads.Add(Environment.CurrentManagedThreadId); });
		}
		Assert.True(await dispatcher.RunAsync(() => dispatcher.CheckAccess()));
		Assert.Equal(new[] { 1, 2, 3, 4, 5 }, order);
		Assert.Single(threads.Distinct());
		Assert.False(dispatcher.CheckAccess());

		// A signal queued while the dispatcher is busy merges repeated arguments into one run each.
		var signalled = new ConcurrentQueue<int>();
		var signal = dispatcher.CreateSignal().TypeSafe<int>(signalled.Enqueue).CoalesceSignals(eCoreDispatcherCoalesceMode.Unique).Create();
		var gate = new ManualResetEventSlim();
		dispatcher.Enqueue(() => gate.Wait());
		signal.Invoke(1);
		signal.Invoke(2);
		signal.Invoke(1);
		gate.Set();
		await dispatcher.RunAsync(() => { });
		Assert.Equal(new[] { 1, 2 }, signalled);

		// A relay exposes the same dispatcher with the UI priorities; a synchronization-context
		// dispatcher runs its work through the context it was given.
		var uiRelay = _factory.GetInstanceOf<ICoreDispatcherRelayFactory>().CreateUIDispatcherRelay(dispatcher);
		Assert.True(await uiRelay.RunAsync(() => dispatcher.CheckAccess()));
		using var contextToken = _factory.GetInstanceOf<ICoreSynchronizationContextDispatcherFactory>().CreateDispatcher(new SynchronizationContext());
		Assert.Equal(22, await contextToken.Instance.RunAsync(() => 22));

		var calls = 0;
		using var debouncer = _factory.GetInstanceOf<ICoreDebouncerFactory>().CreateDebouncer(() => Interlocked.Increment(ref calls), TimeSpan.FromMilliseconds(50));
		for (var i = 0; i < 5; i++)
			debouncer.Invoke();
		await Task.Delay(500);
		Assert.Equal(1, calls);

		var relayed = 0;
		var relay = _factory.GetInstanceOf<ICoreSuspendableRelayFactory>().CreateActionRelay(() => relayed++);
		relay.Suspend();
		relay.Invoke();
		relay.Invoke();
		Assert.Equal(0, relayed);
		relay.Resume();
		Assert.Equal(1, relayed);
		Assert.Throws<CoreCallResumeWithoutSuspendException>(() => relay.Resume());

		// A dedicated runner stopped before any dispatcher bound itself ends its run and stops.
		var runner = new CoreThreadDispatcherDedicatedRunner(_factory.GetInstanceOf<ICoreLockFactory>(), run => new Thread(() => { try { run(); } catch { } }) { IsBackground = true }.Start());
		runner.Start();
		await Task.Run(() => CoreThreadDispatcherDedicatedRunner.Stop(runner)).WaitAsync(TimeSpan.FromSeconds(5));
	}

	[Fact]
	public async Task LockExcludesASecondHolder()
	{
		var lockFactory = _factory.GetInstanceOf<ICoreLockFactory>();
		var exclusive = lockFactory.CreateExclusiveLock();
		Assert.True(exclusive.TryEnterLock());
		Assert.False(await Task.Run(() => exclusive.TryEnterLock()));
		exclusive.ExitLock();
		Assert.True(exclusive.TryEnterLock());
		exclusive.ExitLock();

		Assert.Throws<CoreArgumentValueTooLowException>(() => lockFactory.CreateSemaphore(0));
		using var semaphore = lockFactory.CreateSemaphore(1);
		semaphore.Wait();
		Assert.False(await semaphore.WaitAsync(TimeSpan.FromMilliseconds(50)));
		semaphore.Release();
		// A timed wait that got its slot leaves a later timed wait able to time out.
		var timedSemaphore = lockFactory.CreateSemaphore(1);
		Assert.True(timedSemaphore.Wait(TimeSpan.FromSeconds(5)));
		Assert.False(await timedSemaphore.WaitAsync(TimeSpan.FromMilliseconds(50)).WaitAsync(TimeSpan.FromSeconds(5)));
		// A shared wait handle set before its handle is first read hands out a signalled handle.
		var shared = lockFactory.CreateWaitHandle(null, true, eCoreTriState.UseDefault, eCoreTriState.True);
		Assert.True(shared.WaitHandle.WaitOne(0));

		// Readers share the lock; a writer waits for them and keeps later readers out.
		var readerWriter = lockFactory.CreateReaderWriterLock();
		var firstRead = readerWriter.EnterRead();
		var secondRead = await readerWriter.EnterReadAsync();
		var write = Task.Run(readerWriter.EnterWrite);
		await Task.Delay(50);
		var lateRead = readerWriter.EnterReadAsync();
		Assert.False(write.IsCompleted);
		firstRead.Dispose();
		secondRead.Dispose();
		var writeAccess = await write;
		await Task.Delay(50);
		Assert.False(lateRead.IsCompleted);
		writeAccess.Dispose();
		(await lateRead).Dispose();
		(await readerWriter.EnterWriteAsync()).Dispose();

		// Disposing a lifetime lock waits for its holder and lets no one new in.
		var lifetime = lockFactory.CreateLifetimeLock();
		Assert.True(lifetime.TryEnter());
		var closing = Task.Run(lifetime.Dispose);
		await Task.Delay(50);
		Assert.False(closing.IsCompleted);
		Assert.False(lifetime.TryEnter());
		lifetime.Exit();
		await closing;
	}

	[Fact]
	public void SequenceTrackerOrdersStepsAfterTheirDependencies()
	{
		var tracker = _factory.GetInstanceOf<ICoreSequenceDependencyTrackerFactory>().CreateTracker<string>();
		tracker.RegisterStep("start");
		tracker.RegisterStep("run", "build");
		Assert.Equal(new[] { "start", "run" }, tracker.Sequence);
		tracker.RegisterStep("build", "start");
		Assert.Equal(new[] { "start", "build", "run" }, tracker.Sequence);
		Assert.Throws<CoreInfiniteRecursionDetectedException>(() => tracker.RegisterDependency("start", "run"));
		// Dependencies given as a set may name steps not seen before.
		tracker.RegisterStep("ship", new HashSet<string> { "pack", "run" });
		Assert.Equal(new[] { "start", "build", "run", "ship" }, tracker.Sequence);
		Assert.Throws<CoreInfiniteRecursionDetectedException>(() => tracker.RegisterDependency("ship", "ship"));
	}
}
