/*
 * Runs queued work items, each on its own new background thread, while keeping a count of live
 * tasks and an identity that marks those threads. Every public Enqueue and RunAsync overload
 * checks its argument for null. It then hands the argument to the injected task factory, together
 * with a private relay and the counter's decrement as a callback. Whenever something calls the
 * relay's Enqueue, it starts one thread per task through StartTask, using normal priority when no
 * priority is given. Each thread enters the tracker under ThreadFactoryIdentity, runs its task and
 * exits the tracker again, and IsThreadPoolThread reads that same tracker.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using quatelor.Framework.MemberTemplates;
using CoreDebuggerHidden = System.Diagnostics.DebuggerHiddenAttribute;
using CoreDebuggerStepThrough = System.Diagnostics.DebuggerStepThroughAttribute;

namespace quatelor.Framework.Components
{
	/// <summary>
	/// Declares no abstract members here; derived types pick the thread name prefix, tracker, task
	/// factory and optional identity through the protected constructor.
	/// </summary>
	public abstract class CoreThreadFactoryBase : ICoreThreadFactoryBase
	{
		/// <summary>
		/// ProcessTask enters and exits this tracker around every task, and IsThreadPoolThread
		/// queries it, both keyed by ThreadFactoryIdentity.
		/// </summary>
		private readonly ICoreIsThreadPoolThreadTracker _isThreadPoolThreadTracker;
		private readonly ICoreTaskFactory _taskFactory;
		/// <summary>
		/// Created once per instance and passed to every overload. Anything the task factory
		/// enqueues on it ends up in StartTask of this factory.
		/// </summary>
		private readonly EnqueueRelay _enqueueRelay;
		/// <summary>
		/// Holds ProcessTask as a delegate built once, so StartTask reuses it instead of converting
		/// the method group for every new thread.
		/// </summary>
		private readonly ParameterizedThreadStart _processTask;
		/// <summary>
		/// Raised in StartTask before a thread exists. It is lowered when thread setup fails, when
		/// tracker Enter fails, or through the callback handed to the task factory. It is only ever
		/// changed with Interlocked.
		/// </summary>
		private int _numberOfRunningTasks;
		/// <summary>
		/// Starts at 0 and only grows, so the first thread gets index 1.
		/// </summary>
		private long _lastThreadIndex;

		public string ThreadNamePrefix { [CoreDebuggerHidden] get; }
		/// <summary>
		/// Key under which this factory's threads register in the tracker.
		/// </summary>
		protected object ThreadFactoryIdentity { [CoreDebuggerHidden] get; }

		/// <summary>
		/// Reads the field without Interlocked, so the result is a snapshot that can already be
		/// stale under concurrent starts and completions.
		/// </summary>
		public int Count => _numberOfRunningTasks;
		public bool IsEmpty => Count == 0;

		[CoreDebuggerHidden]
		protected CoreThreadFactoryBase(string threadNamePrefix, ICoreIsThreadPoolThreadTracker isThreadPoolThreadTracker, ICoreTaskFactory taskFactory, object? threadFactoryIdentity = null)
		{
			if (threadNamePrefix == null) throw new ArgumentNullException("threadNamePrefix");
			if (isThreadPoolThreadTracker == null) throw new ArgumentNullException("isThreadPoolThreadTracker");
			if (taskFactory == null) throw new ArgumentNullException("taskFactory");

			_isThreadPoolThreadTracker = isThreadPoolThreadTracker;
			_taskFactory = taskFactory;
			// A fresh object makes the identity unique to this instance. Passing the same object
			// to several factories makes them share one key in the tracker.
			ThreadFactoryIdentity = threadFactoryIdentity ?? new object();
			_enqueueRelay = new EnqueueRelay(this);
			_processTask = ProcessTask;
			_numberOfRunningTasks = 0;
			_lastThreadIndex = 0L;
			ThreadNamePrefix = threadNamePrefix;
		}

		[CoreDebuggerHidden]
		public bool IsThreadPoolThread()
		{
			// True only while the tracker holds this identity, which ProcessTask keeps between
			// Enter and Exit. Whether that is per calling thread is up to the tracker.
			return _isThreadPoolThreadTracker.Contains(ThreadFactoryIdentity);
		}

		[CoreDebuggerHidden]
		public void Enqueue(Models.ICoreTask item)
		{
			if (item == null) throw new ArgumentNullException("item");
			// Same pattern in every overload below: the relay is the destination, two nulls, and
			// the decrement callback so the task factory can lower Count for work it finishes.
			_taskFactory.Enqueue(item, _enqueueRelay, null, null, DecrementNumberOfRunningTasks);
		}

		[CoreDebuggerHidden]
		public void Enqueue(IEnumerable<Models.ICoreTask> items)
		{
			if (items == null) throw new ArgumentNullException("items");
			_taskFactory.Enqueue(items, _enqueueRelay, null, null, DecrementNumberOfRunningTasks);
		}

		[CoreDebuggerHidden]
		public void Enqueue(Action item)
		{
			if (item == null) throw new ArgumentNullException("item");
			_taskFactory.Enqueue(item, _enqueueRelay, null, null, DecrementNumberOfRunningTasks);
		}

		[CoreDebuggerHidden]
		public void Enqueue(IEnumerable<Action> items)
		{
			if (items == null) throw new ArgumentNullException("items");
			_taskFactory.Enqueue(items, _enqueueRelay, null, null, DecrementNumberOfRunningTasks);
		}

		[CoreDebuggerHidden]
		public void Enqueue(Func<Task> item)
		{
			if (item == null) throw new ArgumentNullException("item");
			_taskFactory.Enqueue(item, _enqueueRelay, null, null, DecrementNumberOfRunningTasks);
		}

		[CoreDebuggerHidden]
		public void Enqueue(IEnumerable<Func<Task>> items)
		{
			if (items == null) throw new ArgumentNullException("items");
			_taskFactory.Enqueue(items, _enqueueRelay, null, null, DecrementNumberOfRunningTasks);
		}

		[CoreDebuggerHidden]
		public void Enqueue(Func<ValueTask> item)
		{
			if (item == null) throw new ArgumentNullException("item");
			_taskFactory.Enqueue(item, _enqueueRelay, null, null, DecrementNumberOfRunningTasks);
		}

		[CoreDebuggerHidden]
		public void Enqueue(IEnumerable<Func<ValueTask>> items)
		{
			if (items == null) throw new ArgumentNullException("items");
			_taskFactory.Enqueue(items, _enqueueRelay, null, null, DecrementNumberOfRunningTasks);
		}

		[CoreDebuggerHidden]
		public void Enqueue(ThreadPriority key, Models.ICoreTask item)
		{
			if (item == null) throw new ArgumentNullException("item");
			_taskFactory.Enqueue(key, item, _enqueueRelay, null, null, DecrementNumberOfRunningTasks);
		}

		[CoreDebuggerHidden]
		public void Enqueue(ThreadPriority key, IEnumerable<Models.ICoreTask> items)
		{
			if (items == null) throw new ArgumentNullException("items");
			_taskFactory.Enqueue(key, items, _enqueueRelay, null, null, DecrementNumberOfRunningTasks);
		}

		[CoreDebuggerHidden]
		public void Enqueue(ThreadPriority key, Action item)
		{
			if (item == null) throw new ArgumentNullException("item");
			_taskFactory.Enqueue(key, item, _enqueueRelay, null, null, DecrementNumberOfRunningTasks);
		}

		[CoreDebuggerHidden]
		public void Enqueue(ThreadPriority key, IEnumerable<Action> items)
		{
			if (items == null) throw new ArgumentNullException("items");
			_taskFactory.Enqueue(key, items, _enqueueRelay, null, null, DecrementNumberOfRunningTasks);
		}

		[CoreDebuggerHidden]
		public void Enqueue(ThreadPriority key, Func<Task> item)
		{
			if (item == null) throw new ArgumentNullException("item");
			_taskFactory.Enqueue(key, item, _enqueueRelay, null, null, DecrementNumberOfRunningTasks);
		}

		[CoreDebuggerHidden]
		public void Enqueue(ThreadPriority key, IEnumerable<Func<Task>> items)
		{
			if (items == null) throw new ArgumentNullException("items");
			_taskFactory.Enqueue(key, items, _enqueueRelay, null, null, DecrementNumberOfRunningTasks);
		}

		[CoreDebuggerHidden]
		public void Enqueue(ThreadPriority key, Func<ValueTask> item)
		{
			if (item == null) throw new ArgumentNullException("item");
			_taskFactory.Enqueue(key, item, _enqueueRelay, null, null, DecrementNumberOfRunningTasks);
		}

		[CoreDebuggerHidden]
		public void Enqueue(ThreadPriority key, IEnumerable<Func<ValueTask>> items)
		{
			if (items == null) throw new ArgumentNullException("items");
			_taskFactory.Enqueue(key, items, _enqueueRelay, null, null, DecrementNumberOfRunningTasks);
		}

		[CoreDebuggerHidden]
		public Task RunAsync(Models.ICoreTask task)
		{
			if (task == null) throw new ArgumentNullException("task");
			// Returns whatever Task the factory's EnqueueAsync produces. When it completes and how
			// it reports faults is decided there, not here.
			return _taskFactory.EnqueueAsync(task, _enqueueRelay, null, null, DecrementNumberOfRunningTasks);
		}

		[CoreDebuggerHidden]
		public Task RunAsync(Action action)
		{
			if (action == null) throw new ArgumentNullException("action");
			return _taskFactory.EnqueueAsync(action, _enqueueRelay, null, null, DecrementNumberOfRunningTasks);
		}

		[CoreDebuggerHidden]
		public Task RunAsync(Func<Task> action)
		{
			if (action == null) throw new ArgumentNullException("action");
			return _taskFactory.EnqueueAsync(action, _enqueueRelay, null, null, DecrementNumberOfRunningTasks);
		}

		[CoreDebuggerHidden]
		public Task RunAsync(Func<ValueTask> action)
		{
			if (action == null) throw new ArgumentNullException("action");
			return _taskFactory.EnqueueAsync(action, _enqueueRelay, null, null, DecrementNumberOfRunningTasks);
		}

		[CoreDebuggerHidden]
		public Task<TResult> RunAsync<TResult>(Func<TResult> action)
		{
			if (action == null) throw new ArgumentNullException("action");
			return _taskFactory.EnqueueAsync(action, _enqueueRelay, null, null, DecrementNumberOfRunningTasks);
		}

		[CoreDebuggerHidden]
		public Task<TResult> RunAsync<TResult>(Func<Task<TResult>> action)
		{
			if (action == null) throw new ArgumentNullException("action");
			return _taskFactory.EnqueueAsync(action, _enqueueRelay, null, null, DecrementNumberOfRunningTasks);
		}

		[CoreDebuggerHidden]
		public Task<TResult> RunAsync<TResult>(Func<ValueTask<TResult>> action)
		{
			if (action == null) throw new ArgumentNullException("action");
			return _taskFactory.EnqueueAsync(action, _enqueueRelay, null, null, DecrementNumberOfRunningTasks);
		}

		[CoreDebuggerHidden]
		public Task RunAsync(ThreadPriority key, Models.ICoreTask task)
		{
			if (task == null) throw new ArgumentNullException("task");
			return _taskFactory.EnqueueAsync(key, task, _enqueueRelay, null, null, DecrementNumberOfRunningTasks);
		}

		[CoreDebuggerHidden]
		public Task RunAsync(ThreadPriority key, Action action)
		{
			if (action == null) throw new ArgumentNullException("action");
			return _taskFactory.EnqueueAsync(key, action, _enqueueRelay, null, null, DecrementNumberOfRunningTasks);
		}

		[CoreDebuggerHidden]
		public Task RunAsync(ThreadPriority key, Func<Task> action)
		{
			if (action == null) throw new ArgumentNullException("action");
			return _taskFactory.EnqueueAsync(key, action, _enqueueRelay, null, null, DecrementNumberOfRunningTasks);
		}

		[CoreDebuggerHidden]
		public Task RunAsync(ThreadPriority key, Func<ValueTask> action)
		{
			if (action == null) throw new ArgumentNullException("action");
			return _taskFactory.EnqueueAsync(key, action, _enqueueRelay, null, null, DecrementNumberOfRunningTasks);
		}

		[CoreDebuggerHidden]
		public Task<TResult> RunAsync<TResult>(ThreadPriority key, Func<TResult> action)
		{
			if (action == null) throw new ArgumentNullException("action");
			// Type arguments are spelled out so the call binds to the keyed generic EnqueueAsync
			// overload with ThreadPriority as the key.
			return _taskFactory.EnqueueAsync<ThreadPriority, TResult>(key, action, _enqueueRelay, null, null, DecrementNumberOfRunningTasks);
		}

		[CoreDebuggerHidden]
		public Task<TResult> RunAsync<TResult>(ThreadPriority key, Func<Task<TResult>> action)
		{
			if (action == null) throw new ArgumentNullException("action");
			return _taskFactory.EnqueueAsync<ThreadPriority, TResult>(key, action, _enqueueRelay, null, null, DecrementNumberOfRunningTasks);
		}

		[CoreDebuggerHidden]
		public Task<TResult> RunAsync<TResult>(ThreadPriority key, Func<ValueTask<TResult>> action)
		{
			if (action == null) throw new ArgumentNullException("action");
			return _taskFactory.EnqueueAsync<ThreadPriority, TResult>(key, action, _enqueueRelay, null, null, DecrementNumberOfRunningTasks);
		}

		[CoreDebuggerHidden]
		private long GetNextThreadIndex()
		{
			// Interlocked.Increment returns the new value, so concurrent callers never share an
			// index.
			return Interlocked.Increment(ref _lastThreadIndex);
		}

		[CoreDebuggerHidden]
		private void IncrementNumberOfRunningTasks()
		{
			Interlocked.Increment(ref _numberOfRunningTasks);
		}

		[CoreDebuggerHidden]
		private void DecrementNumberOfRunningTasks()
		{
			Interlocked.Decrement(ref _numberOfRunningTasks);
		}

		[CoreDebuggerHidden]
		private void StartTask(ThreadPriority priority, Models.ICoreTask task)
		{
			// The index is taken before the thread is built, so a failed creation still uses up a
			// number. If creating #3 throws, the next thread is #4.
			var index = GetNextThreadIndex();
			// Counted before the thread starts, so the task is already included in Count by the
			// time it can run or finish.
			IncrementNumberOfRunningTasks();

			try
			{
				// Background threads do not keep the process alive at shutdown. With prefix
				// "Worker" and index 7 the name is "Worker#7".
				var thread = new Thread(_processTask)
				{
					IsBackground = true,
					Priority = priority,
					Name = $"{ThreadNamePrefix}#{index:0}"
				};

				thread.Start(task);
			}
			catch
			{
				// Undoes the increment if building, configuring or starting the thread throws,
				// then rethrows to whoever called the relay.
				DecrementNumberOfRunningTasks();
				throw;
			}
		}

		/// <summary>
		/// The debugger steps through this method rather than stopping inside it.
		/// </summary>
		[CoreDebuggerStepThrough]
		private void ProcessTask(object state)
		{
			// The state is the task object that StartTask passed to thread.Start.
			var task = (Models.ICoreTask)state;

			try
			{
				_isThreadPoolThreadTracker.Enter(ThreadFactoryIdentity);
			}
			catch
			{
				// Enter failed, so the task never runs and the count is restored here. The
				// exception is rethrown on the worker thread itself.
				DecrementNumberOfRunningTasks();
				throw;
			}

			try
			{
				task.Run();
			}
			finally
			{
				// Exit sits in finally so the identity is released even if Run throws. On this
				// path the counter is not lowered here; that is left to the callback given to the
				// task factory.
				_isThreadPoolThreadTracker.Exit(ThreadFactoryIdentity);
			}
		}

		/// <summary>
		/// Private adapter that exposes StartTask through the enqueue interfaces the task factory
		/// consumes, without the owner itself implementing them.
		/// </summary>
		private sealed class EnqueueRelay : ICoreEnqueueOne<Models.ICoreTask>, ICoreEnqueue<Models.ICoreTask>, ICoreEnqueueOne<ThreadPriority, Models.ICoreTask>, ICoreEnqueue<ThreadPriority, Models.ICoreTask>
		{
			private readonly CoreThreadFactoryBase _owner;

			[CoreDebuggerHidden]
			internal EnqueueRelay(CoreThreadFactoryBase owner)
			{
				_owner = owner;
			}

			[CoreDebuggerHidden]
			public void Enqueue(Models.ICoreTask item)
			{
				if (item == null) throw new ArgumentNullException("item");
				// Without a key, threads run at ThreadPriority.Normal.
				_owner.StartTask(ThreadPriority.Normal, item);
			}

			[CoreDebuggerHidden]
			public void Enqueue(IEnumerable<Models.ICoreTask> items)
			{
				if (items == null) throw new ArgumentNullException("items");
				// Each item gets its own thread. If StartTask throws partway through, the threads
				// already started keep running and the remaining items are not started.
				foreach (var item in items)
				{
					_owner.StartTask(ThreadPriority.Normal, item);
				}
			}

			[CoreDebuggerHidden]
			public void Enqueue(ThreadPriority key, Models.ICoreTask item)
			{
				if (item == null) throw new ArgumentNullException("item");
				_owner.StartTask(key, item);
			}

			[CoreDebuggerHidden]
			public void Enqueue(ThreadPriority key, IEnumerable<Models.ICoreTask> items)
			{
				if (items == null) throw new ArgumentNullException("items");
				foreach (var item in items)
				{
					_owner.StartTask(key, item);
				}
			}
		}
	}
}
