/*
 * Wraps a piece of work so it runs between optional before and after callbacks and reports its
 * outcome through a task completion source rather than to the caller of Run. The two abstract
 * generic bases own that sequence: one is for work without a result and one for work with a
 * result. Each sealed subclass only adapts one delegate shape (a plain action, or a function
 * returning a value, a Task or a ValueTask) into the Task the base awaits. CoreAsyncRelayTaskA
 * runs the same sequence synchronously around an ICoreTask. Callers construct the wrapper, read
 * Task and call Run.
 */
using quatelor.Framework.Helpers;
using quatelor.Framework.Models;
using System;
using System.Threading.Tasks;

namespace quatelor.Framework.Common;

#region CoreAsyncRelayTask<TDelegate>

/// <summary>
/// Base for relay tasks without a result; TDelegate is the delegate type a subclass keeps in Action
/// and calls from InvokeAsync.
/// </summary>
internal abstract class CoreAsyncRelayTask<TDelegate> : ICoreAsyncTask
	where TDelegate : Delegate
{
	#region Fields

	/// <summary>
	/// Optional callbacks; the null-forgiving assignments in the constructor let these fields hold
	/// null, which the ?.Invoke calls below allow for.
	/// </summary>
	private readonly Action _preProcess;
	private readonly Action _postProcess;
	/// <summary>
	/// Completed with null on success or with the caught exception on failure; the Task property
	/// exposes it to callers.
	/// </summary>
	private readonly TaskCompletionSource<Object?> _taskCompletionSource;

	#endregion
	//--------------------------------------------------------------------
	#region Properties

	public Task Task => _taskCompletionSource.Task;
	protected TDelegate Action { get; }

	#endregion
	//--------------------------------------------------------------------
	#region Constructors

	protected CoreAsyncRelayTask(TDelegate action, 
	                             Action? preProcess, 
	                             Action? postProcess)
	{
		Action = action;
		_preProcess = preProcess!;
		_postProcess = postProcess!;
		_taskCompletionSource = CoreAsyncTaskHelper.CreateCallerBoundTaskCompletionSource<Object?>();
	}

	#endregion
	//--------------------------------------------------------------------
	#region Methods

	public void Run() => RunAsync().ConfigureAwait(false);
	/// <summary>
	/// Order is pre-callback, then the work, then the post-callback in a finally, and Task
	/// completes only after the post-callback has run.
	/// </summary>
	private async Task RunAsync()
	{
		try
		{
			// If this throws, neither the work nor the post-callback runs and Task faults with
			// this exception.
			_preProcess?.Invoke();
			try
			{
				await InvokeAsync().ConfigureAwait(false);
			}
			finally
			{
				// Runs whether the work succeeded or failed; if it throws, its exception replaces
				// the work's exception in the catch below.
				_postProcess?.Invoke();
			}
		}
		catch (Exception exception)
		{
			_taskCompletionSource.SetException(exception);
			return;
		}

		// Reached only when no step threw; the value is null because this Task carries no result.
		_taskCompletionSource.SetResult(null);
	}

	/// <summary>
	/// Subclasses turn the stored delegate into a Task: C and F pass the returned Task through, D
	/// and G convert the ValueTask with AsTask. A faulted Task ends in the same catch as a thrown
	/// exception.
	/// </summary>
	protected abstract Task InvokeAsync();

	#endregion
}

#endregion
//####################################################################
#region CoreAsyncRelayTask<TDelegate, TResult>

internal abstract class CoreAsyncRelayTask<TDelegate, TResult> : ICoreAsyncTask<TResult>
	where TDelegate : Delegate
{
	#region Fields

	private readonly Action _preProcess;
	private readonly Action _postProcess;
	private readonly TaskCompletionSource<TResult> _taskCompletionSource;

	#endregion
	//--------------------------------------------------------------------
	#region Properties

	public Task<TResult> Task => _taskCompletionSource.Task;
	/// <summary>
	/// Explicit implementation so that code using the non-generic interface sees the same
	/// Task&lt;TResult&gt; as a plain Task.
	/// </summary>
	Task ICoreAsyncTask.Task => Task;

	protected TDelegate Action { get; }

	#endregion
	//--------------------------------------------------------------------
	#region Constructors

	protected CoreAsyncRelayTask(TDelegate action,
	                             Action? preProcess,
	                             Action? postProcess)
	{
		Action = action;
		_preProcess = preProcess!;
		_postProcess = postProcess!;
		_taskCompletionSource = CoreAsyncTaskHelper.CreateCallerBoundTaskCompletionSource<TResult>();
	}

	#endregion
	//--------------------------------------------------------------------
	#region Methods

	public void Run() => RunAsync().ConfigureAwait(false);
	private async Task RunAsync()
	{
		// Assigned only inside the try; every path that skips the assignment leaves through the
		// catch, so SetResult always receives a value.
		TResult result;
		try
		{
			_preProcess?.Invoke();
			try
			{
				result = await InvokeAsync().ConfigureAwait(false);
			}
			finally
			{
				_postProcess?.Invoke();
			}
		}
		catch (Exception exception)
		{
			_taskCompletionSource.SetException(exception);
			return;
		}

		_taskCompletionSource.SetResult(result);
	}

	protected abstract Task<TResult> InvokeAsync();

	#endregion
}

#endregion
//####################################################################
#region CoreAsyncRelayTaskA

internal sealed class CoreAsyncRelayTaskA : ICoreAsyncTask
{
	#region Fields

	private readonly ICoreTask _baseTask;
	private readonly Action _preProcess;
	private readonly Action _postProcess;
	private readonly TaskCompletionSource<Object?> _taskCompletionSource;

	#endregion
	//--------------------------------------------------------------------
	#region Properties

	public Task Task => _taskCompletionSource.Task;

	#endregion
	//--------------------------------------------------------------------
	#region Constructors

	internal CoreAsyncRelayTaskA(ICoreTask baseTask,
	                             Action? preProcess,
	                             Action? postProcess)
	{
		_baseTask = baseTask;
		_preProcess = preProcess!;
		_postProcess = postProcess!;
		_taskCompletionSource = CoreAsyncTaskHelper.CreateCallerBoundTaskCompletionSource<Object?>();
	}

	#endregion
	//--------------------------------------------------------------------
	#region Methods

	public void Run()
	{
		try
		{
			_preProcess?.Invoke();
			try
			{
				// Called synchronously, so the pre-callback, this call, the post-callback and the
				// completion of Task all happen before Run returns.
				_baseTask.Run();
			}
			finally
			{
				_postProcess?.Invoke();
			}
		}
		catch (Exception exception)
		{
			_taskCompletionSource.SetException(exception);
			return;
		}
		_taskCompletionSource.SetResult(null);
	}

	#endregion
}

#endregion
//--------------------------------------------------------------------
#region CoreAsyncRelayTaskB

internal sealed class CoreAsyncRelayTaskB : CoreAsyncRelayTask<Action>
{
	#region Constructors

	internal CoreAsyncRelayTaskB(Action action,
	                             Action? preProcess,
	                             Action? postProcess)
		: base(action, preProcess, postProcess)
	{ }

	#endregion
	//--------------------------------------------------------------------
	#region Methods

	protected override Task InvokeAsync()
	{
		try
		{
			Action();
		}
		catch (Exception exception)
		{
			// An exception from the action comes back as a faulted task, which the base's await
			// rethrows into its catch, so Task faults with that same exception.
			return Task.FromException(exception);
		}

		return Task.CompletedTask;
	}

	#endregion
}

#endregion
//--------------------------------------------------------------------
#region CoreAsyncRelayTaskC

internal sealed class CoreAsyncRelayTaskC : CoreAsyncRelayTask<Func<Task>>
{
	#region Constructors

	internal CoreAsyncRelayTaskC(Func<Task> action,
	                             Action? preProcess,
	                             Action? postProcess)
		: base(action, preProcess, postProcess)
	{ }

	#endregion
	//--------------------------------------------------------------------
	#region Methods

	protected override Task InvokeAsync() => Action();

	#endregion
}

#endregion
//--------------------------------------------------------------------
#region CoreAsyncRelayTaskD

internal sealed class CoreAsyncRelayTaskD : CoreAsyncRelayTask<Func<ValueTask>>
{
	#region Constructors

	internal CoreAsyncRelayTaskD(Func<ValueTask> action,
	                             Action? preProcess,
	                             Action? postProcess)
		: base(action, preProcess, postProcess)
	{ }

	#endregion
	//--------------------------------------------------------------------
	#region Methods

	protected override Task InvokeAsync() => Action().AsTask();

	#endregion
}

#endregion
//--------------------------------------------------------------------
#region CoreAsyncRelayTaskE

internal sealed class CoreAsyncRelayTaskE<TResult> : CoreAsyncRelayTask<Func<TResult>, TResult>
{
	#region Constructors

	internal CoreAsyncRelayTaskE(Func<TResult> action,
	                             Action? preProcess,
	                             Action? postProcess)
		: base(action, preProcess, postProcess)
	{ }

	#endregion
	//--------------------------------------------------------------------
	#region Methods

	protected override Task<TResult> InvokeAsync()
	{
		TResult result;
		try
		{
			// Synchronous call; the value becomes an already completed task, so the base's await
			// continues without suspending.
			result = Action();
		}
		catch (Exception exception)
		{
			return System.Threading.Tasks.Task.FromException<TResult>(exception);
		}

		return System.Threading.Tasks.Task.FromResult(result);
	}

	#endregion
}

#endregion
//--------------------------------------------------------------------
#region CoreAsyncRelayTaskF

internal sealed class CoreAsyncRelayTaskF<TResult> : CoreAsyncRelayTask<Func<Task<TResult>>, TResult>
{
	#region Constructors

	internal CoreAsyncRelayTaskF(Func<Task<TResult>> action,
	                             Action? preProcess,
	                             Action? postProcess)
		: base(action, preProcess, postProcess)
	{ }

	#endregion
	//--------------------------------------------------------------------
	#region Methods

	protected override Task<TResult> InvokeAsync() => Action();

	#endregion
}

#endregion
//--------------------------------------------------------------------
#region CoreAsyncRelayTaskG

internal sealed class CoreAsyncRelayTaskG<TResult> : CoreAsyncRelayTask<Func<ValueTask<TResult>>, TResult>
{
	#region Constructors

	internal CoreAsyncRelayTaskG(Func<ValueTask<TResult>> action,
	                             Action? preProcess,
	                             Action? postProcess)
		: base(action, preProcess, postProcess)
	{ }

	#endregion
	//--------------------------------------------------------------------
	#region Methods

	protected override Task<TResult> InvokeAsync() => Action().AsTask();

	#endregion
}

#endregion
