/*
 * Tracks how many tasks handed to a native UI queue are still outstanding, while subclasses supply
 * the priority mapping and the actual queueing. Each accepted task raises the counter before
 * SignalDispatcher is called, and the post-process action given to the base class lowers it again,
 * so Count reports that difference.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using quatelor.Framework.Components;
using quatelor.Framework.Enums;
using quatelor.Framework.Exceptions;

namespace quatelor.Framework.Models;

/// <inheritdoc cref="CoreUIDispatcher" />
public abstract class CoreNativeQueueUIDispatcher<TPriority> :
	CoreUIDispatcher
{
	private volatile int _numberOfRunningTasks;

	protected abstract TPriority Translate(eCoreDispatcherPriority priority);
	protected abstract void SignalDispatcher(ICoreTask task, TPriority priority);

	public sealed override int Count => _numberOfRunningTasks;

	protected CoreNativeQueueUIDispatcher(ICoreTaskFactory taskFactory, ICoreTaskSchedulerBase taskScheduler, ICoreOwnerTokenFactory tokenFactory, ICoreDispatcherSignalFactory dispatcherSignalFactory) :
		base(taskFactory, taskScheduler, tokenFactory, dispatcherSignalFactory)
	{
		_numberOfRunningTasks = 0;
	}

	protected sealed override Action GetPostProcess()
	{
		return DecrementNumberOfRunningTasks;
	}

	private void IncrementNumberOfRunningTasks()
	{
		Interlocked.Increment(ref _numberOfRunningTasks);
	}
	private void DecrementNumberOfRunningTasks()
	{
		Interlocked.Decrement(ref _numberOfRunningTasks);
	}

	protected sealed override void EnqueueInternal(eCoreDispatcherPriority priority, ICoreTask task)
	{
		if (task is null)
			throw new ArgumentNullException(nameof(task));

		// Priorities outside the range from Invalid to Send are rejected; Invalid itself passes
		// this check and is then dropped without queueing anything.
		if ((int)priority is < (int)eCoreDispatcherPriority.Invalid or > (int)eCoreDispatcherPriority.Send)
			throw new CoreArgumentOutOfRangeException(nameof(priority), priority);

		if (priority is eCoreDispatcherPriority.Invalid)
			return; // task should not be executed (prevent deadlocks)

		TPriority nativePriority = Translate(priority);

		// Incrementing before signalling means a task that runs and post-processes at once cannot
		// push the counter below its true value; if signalling throws, the increment is undone.
		IncrementNumberOfRunningTasks();

		try
		{
			SignalDispatcher(task, nativePriority);
		}
		catch
		{
			DecrementNumberOfRunningTasks();

			throw;
		}
	}

	protected sealed override void EnqueueInternal(eCoreDispatcherPriority priority, IEnumerable<ICoreTask> tasks)
	{
		if (tasks is null)
			throw new ArgumentNullException(nameof(tasks));

		if ((int)priority is < (int)eCoreDispatcherPriority.Invalid or > (int)eCoreDispatcherPriority.Send)
			throw new CoreArgumentOutOfRangeException(nameof(priority), priority);

		if (priority is eCoreDispatcherPriority.Invalid)
			return; // task should not be executed (prevent deadlocks)

		TPriority nativePriority = Translate(priority);

		// Null entries are skipped; if one signal fails the loop stops, and tasks already
		// signalled stay counted.
		foreach (ICoreTask task in tasks.Where(x => x is not null))
		{
			IncrementNumberOfRunningTasks();

			try
			{
				SignalDispatcher(task, nativePriority);
			}
			catch
			{
				DecrementNumberOfRunningTasks();

				throw;
			}
		}
	}

}
