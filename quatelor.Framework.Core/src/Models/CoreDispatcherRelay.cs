/*
 * Adapts an inner dispatcher with its own priority type to the CoreDispatcher<TOuterPriority>
 * surface. Each enqueue converts the outer priority and forwards the task to the inner dispatcher,
 * and the default priority, dispatch ability and access check are read back from it. Count rises
 * when a task is handed over and falls through the post-process action given to the base class.
 */
using quatelor.Framework.Components;
using quatelor.Framework.Fluent;
using quatelor.Framework.MemberTemplates;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace quatelor.Framework.Models;

internal class CoreDispatcherRelay<TInnerPriority, TOuterPriority>(
	ICoreTaskFactory taskFactory,
	ICoreTaskSchedulerBase taskScheduler,
	ICoreOwnerTokenFactory tokenFactory,
	ICoreDispatcherSignalFactory dispatcherSignalFactory,
	ICoreDispatcher<TInnerPriority> innerDispatcher,
	Func<TOuterPriority, TInnerPriority> convertPriority,
	Func<TInnerPriority, TOuterPriority> convertBackPriority
	)
	: CoreDispatcher<TOuterPriority>(
		taskFactory,
		taskScheduler,
		tokenFactory,
		dispatcherSignalFactory,
		null,
		null,
		true)
{
	private readonly Func<TOuterPriority, TInnerPriority> _convertPriority = convertPriority;
	private readonly Func<TInnerPriority, TOuterPriority> _convertBackPriority = convertBackPriority;

	/// <summary>
	/// Enqueue and post-process can run on different threads, so this changes only through
	/// Interlocked.
	/// </summary>
	private int _numberOfRunningTasks = 0;

	protected ICoreDispatcher<TInnerPriority> InnerDispatcher { get; } = innerDispatcher;

	public override TOuterPriority DefaultPriority => _convertBackPriority(InnerDispatcher.DefaultPriority);
	public override bool CanDispatch => InnerDispatcher.CanDispatch;
	public override int Count => _numberOfRunningTasks;

	/// <summary>
	/// Hands the decrement to the base class, which balances the increment made for each forwarded
	/// task.
	/// </summary>
	protected override Action GetPostProcess() => DecrementNumberOfRunningTasks;

	private void IncrementNumberOfRunningTasks() => Interlocked.Increment(ref _numberOfRunningTasks);
	private void DecrementNumberOfRunningTasks() => Interlocked.Decrement(ref _numberOfRunningTasks);

	public override bool CheckAccess() => InnerDispatcher.CheckAccess();

	protected override void EnqueueInternal(TOuterPriority priority, ICoreTask task)
	{
		if (task is null)
			throw new ArgumentNullException(nameof(task));

		// Converted before counting, so a throwing converter leaves Count unchanged.
		var innerPriority = _convertPriority(priority);

		IncrementNumberOfRunningTasks();
		try
		{
			InnerDispatcher.Enqueue(innerPriority, task);
		}
		catch
		{
			// The inner dispatcher rejected the task, so the increment is undone before
			// rethrowing.
			DecrementNumberOfRunningTasks();
			throw;
		}
	}
	protected override void EnqueueInternal(TOuterPriority priority, IEnumerable<ICoreTask> tasks)
	{
		if (tasks is null)
			throw new ArgumentNullException(nameof(tasks));

		// Converted once for the whole batch.
		var innerPriority = _convertPriority(priority);

		// Null entries are skipped and never counted. If one Enqueue throws, tasks already
		// forwarded stay queued and counted, and the rest are never sent.
		foreach (var task in tasks.Where(x => x is not null))
		{
			IncrementNumberOfRunningTasks();
			try
			{
				InnerDispatcher.Enqueue(innerPriority, task);
			}
			catch
			{
				DecrementNumberOfRunningTasks();
				throw;
			}
		}
	}
}
