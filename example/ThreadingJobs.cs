using System.Collections.Concurrent;
using quatelor.Framework.Components;
using quatelor.Framework.Enums;
using quatelor.Framework.Models;

/// <summary>
/// Tasks and thread pool, dispatchers, locks and sequence tracking.
/// </summary>
internal static class ThreadingJobs
{
	public static void Run(ICoreIOCFactory factory)
	{
		// A task runs on the framework's thread pool and returns its result.
		var taskFactory = factory.GetInstanceOf<ICoreTaskFactory>();
		var pool = factory.GetInstanceOf<ICoreThreadFactory>().DefaultThreadPool;
		var sum = taskFactory.EnqueueAsync(() => Enumerable.Range(1, 100).Sum(), pool).GetAwaiter().GetResult();
		var ticks = new CountdownEvent(3);
		using (factory.GetInstanceOf<ICoreTaskScheduler>().Register(eCorePriority5.Medium, () => { if (!ticks.IsSet) ticks.Signal(); }, interval: TimeSpan.FromMilliseconds(10)))
			ticks.Wait(TimeSpan.FromSeconds(5));
		Console.WriteLine($"21 tasks: sum 1..100 on the pool = {sum}; scheduler ticks = {3 - ticks.CurrentCount}");

		// A dispatcher runs queued work in order on its own thread; a debouncer merges a burst.
		using var dispatcherToken = factory.GetInstanceOf<ICoreThreadDispatcherFactory>().CreateDispatcher();
		var dispatcher = dispatcherToken.Instance;
		var order = new ConcurrentQueue<string>();
		foreach (var word in new[] { "one", "two", "three" })
			dispatcher.Enqueue(() => order.Enqueue(word));
		dispatcher.RunAsync(() => { }).GetAwaiter().GetResult();
		var calls = 0;
		using (var debouncer = factory.GetInstanceOf<ICoreDebouncerFactory>().CreateDebouncer(() => Interlocked.Increment(ref calls), TimeSpan.FromMilliseconds(30)))
		{
			for (var i = 0; i < 10; i++)
				debouncer.Invoke();
			Thread.Sleep(300);
		}
		Console.WriteLine($"22 dispatcher: {string.Join(" ", order)}; debouncer ran {calls} time(s) for 10 calls");

		// An exclusive lock keeps a second holder out until it is released.
		var exclusive = factory.GetInstanceOf<ICoreLockFactory>().CreateExclusiveLock();
		exclusive.EnterLock();
		var secondWhileHeld = Task.Run(() => exclusive.TryEnterLock()).GetAwaiter().GetResult();
		exclusive.ExitLock();
		Console.WriteLine($"23 locks: second holder while held = {secondWhileHeld}, after release = {exclusive.TryEnterLock()}");

		// Steps come out after the steps they depend on.
		var tracker = factory.GetInstanceOf<ICoreSequenceDependencyTrackerFactory>().CreateTracker<string>();
		tracker.RegisterStep("deploy", "test");
		tracker.RegisterStep("test", "build");
		tracker.RegisterStep("build");
		Console.WriteLine($"24 sequence: {string.Join(" -> ", tracker.Sequence)}");
	}
}
