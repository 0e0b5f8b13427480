/*
 * Pooled version of the relay tasks: an instance is taken from an ICoreInstancePool, armed with
 * Init and run, and it hands itself back to its pool from inside the run. The generic bases hold
 * the callbacks, the delegate and a new task completion source for each Init. They run the
 * pre-callback, the work, Recycle and the post-callback, then complete the task. The sealed
 * subclasses only adapt a delegate shape into a Task. A and E wrap another task object instead of
 * a delegate: A runs it synchronously, and E starts it and awaits its Task. The two bases at the
 * end type the Owner pool to the concrete class, so Recycle can pass back the instance itself.
 */
using quatelor.Framework.Helpers;
using quatelor.Framework.Models;
using System;
using System.Threading.Tasks;
using Reusable = quatelor.Framework.MemberTemplates.ICoreReusable;

namespace quatelor.Framework.Common;

#region CoreAsyncReusableRelayTask<TTask, TDelegate>

/// <summary>
/// TTask is the concrete subclass itself, which makes the cast of this to the pool's element type
/// in Recycle valid.
/// </summary>
internal abstract class CoreAsyncReusableRelayTask<TTask, TDelegate> : CoreAsyncReusableRelayTaskBase<TTask>
	where TTask : CoreAsyncReusableRelayTask<TTask, TDelegate>
	where TDelegate : Delegate
{
	#region Fields

	private Action? _preProcess;
	private Action? _postProcess;
	/// <summary>
	/// Null before Init and again after Recycle; reading Task in either state throws
	/// NullReferenceException through the null-forgiving access, so callers read Task between Init
	/// and the end of the run.
	/// </summary>
	private TaskCompletionSource<Object?>? _taskCompletionSource;

	#endregion
	//--------------------------------------------------------------------
	#region Properties

	public override Task Task => _taskCompletionSource!.Task;
	protected TDelegate Action { get; private set; }

	#endregion
	//--------------------------------------------------------------------
	#region Constructors

	protected CoreAsyncReusableRelayTask(ICoreInstancePool<TTask> owner) : base(owner)
	{
		// A newly built pooled instance holds nothing usable until Init supplies the delegate,
		// callbacks and completion source.
		Action = default!;
		_preProcess = default;
		_postProcess = default;
		_taskCompletionSource = default;
	}

	#endregion
	//--------------------------------------------------------------------
	#region Methods

	internal void Init(TDelegate action,
	                   Action? preProcess,
	                   Action? postProcess)
	{
		// Each Init creates a new completion source, so a recycled instance never hands out the
		// Task of an earlier run.
		Action = action;
		_preProcess = preProcess;
		_postProcess = postProcess;
		_taskCompletionSource = CoreAsyncTaskHelper.CreateCallerBoundTaskCompletionSource<Object?>();
	}

	public override void Run() => RunAsync().ConfigureAwait(false);
	private async Task RunAsync()
	{
		// Copied to locals because Recycle in the finally clears the fields before the outcome is
		// published and the post-callback runs. Once recycled, the pool may give this instance to
		// another caller whose Init overwrites those fields.
		var tcs = _taskCompletionSource!;
		var postProcess = _postProcess;

		try
		{
			_preProcess?.Invoke();
			try
			{
				await InvokeAsync().ConfigureAwait(false);
			}
			finally
			{
				// The instance returns to its pool before the post-callback runs and before the
				// task completes, whether the work succeeded or failed. A throw from the
				// pre-callback skips this block, so in that case the instance is not recycled
				// here.
				Recycle();
				postProcess?.Invoke();
			}
		}
		catch (Exception exception)
		{
			tcs.SetException(exception);
			return;
		}

		// Completed through the local, since _taskCompletionSource is already null at this point.
		tcs.SetResult(null);
	}

	/// <summary>
	/// Clears every per-run field so the pooled instance keeps no reference to the last caller's
	/// delegate, callbacks or task, then returns whatever the pool's Recycle reports.
	/// </summary>
	public override Boolean Recycle()
	{
		Action = default!;
		_preProcess = default;
		_postProcess = default;
		_taskCompletionSource = default;

		// The cast holds because of the TTask constraint on the class.
		return Owner.Recycle((TTask)this);
	}

	protected abstract Task InvokeAsync();

	#endregion
}

#endregion
//####################################################################
#region CoreAsyncReusableRelayTask<TTask, TDelegate, TResult>

internal abstract class CoreAsyncReusableRelayTask<TTask, TDelegate, TResult>
	: CoreAsyncReusableRelayTaskBase<TTask, TResult>
	where TTask : CoreAsyncReusableRelayTask<TTask, TDelegate, TResult>
	where TDelegate : Delegate
{
	#region Fields

	private Action? _preProcess;
	private Action? _postProcess;
	private TaskCompletionSource<TResult>? _taskCompletionSource;

	#endregion
	//--------------------------------------------------------------------
	#region Properties

	public override Task<TResult> Task => _taskCompletionSource!.Task;
	protected TDelegate Action { get; private set; }

	#endregion
	//--------------------------------------------------------------------
	#region Constructors

	protected CoreAsyncReusableRelayTask(ICoreInstancePool<TTask> owner) : base(owner)
	{
		Action = default!;
		_preProcess = default;
		_postProcess = default;
		_taskCompletionSource = default;
	}

	#endregion
	//--------------------------------------------------------------------
	#region Methods

	internal void Init(TDelegate action, 
	                   Action? preProcess,
	                   Action? postProcess)
	{
		Action = action;
		_preProcess = preProcess;
		_postProcess = postProcess;
		_taskCompletionSource = CoreAsyncTaskHelper.CreateCallerBoundTaskCompletionSource<TResult>();
	}

	public override void Run() => RunAsync().ConfigureAwait(false);
	private async Task RunAsync()
	{
		// As in the base without a result, these locals keep this run's completion source and
		// post-callback after Recycle clears the fields.
		var tcs = _taskCompletionSource!;
		var postProcess = _postProcess;

		TResult result;
		try
		{
			_preProcess?.Invoke();
			try
			{
				// Assigned only inside the try; any path that skips it leaves through the catch,
				// so result is set before SetResult.
				result = await InvokeAsync().ConfigureAwait(false);
			}
			finally
			{
				Recycle();
				postProcess?.Invoke();
			}
		}
		catch (Exception exception)
		{
			tcs.SetException(exception);
			return;
		}

		tcs.SetResult(result);
	}

	public override Boolean Recycle()
	{
		Action = default!;
		_preProcess = default;
		_postProcess = default;
		_taskCompletionSource = default;

		return Owner.Recycle((TTask)this);
	}

	protected abstract Task<TResult> InvokeAsync();

	#endregion
}

#endregion
//####################################################################
#region CoreAsyncReusableRelayTaskA

internal sealed class CoreAsyncReusableRelayTaskA : CoreAsyncReusableRelayTaskBase<CoreAsyncReusableRelayTaskA>
{
	#region Fields

	/// <summary>
	/// The wrapped task; Run calls it synchronously and Recycle clears it.
	/// </summary>
	private ICoreTask? _baseTask;
	private Action? _preProcess;
	private Action? _postProcess;
	private TaskCompletionSource<Object?>? _taskCompletionSource;

	#endregion
	//--------------------------------------------------------------------
	#region Properties

	public override Task Task => _taskCompletionSource!.Task;

	#endregion
	//--------------------------------------------------------------------
	#region Constructors

	internal CoreAsyncReusableRelayTaskA(ICoreInstancePool<CoreAsyncReusableRelayTaskA> owner) : base(owner)
	{
		_baseTask = default!;
		_preProcess = default;
		_postProcess = default;
		_taskCompletionSource = default;
	}

	#endregion
	//--------------------------------------------------------------------
	#region Methods

	internal void Init(ICoreTask baseTask,
	                   Action? preProcess,
	                   Action? postProcess)
	{
		_baseTask = baseTask;
		_preProcess = preProcess;
		_postProcess = postProcess;
		_taskCompletionSource = CoreAsyncTaskHelper.CreateCallerBoundTaskCompletionSource<Object?>();
	}

	/// <summary>
	/// Everything happens on the caller's thread: pre-callback, the wrapped Run, Recycle,
	/// post-callback and completion of the task, all before this method returns.
	/// </summary>
	public override void Run()
	{
		var tcs = _taskCompletionSource!;
		var postProcess = _postProcess;

		try
		{
			_preProcess?.Invoke();
			try
			{
				_baseTask!.Run();
			}
			finally
			{
				Recycle();
				postProcess?.Invoke();
			}
		}
		catch (Exception exception)
		{
			tcs.SetException(exception);
			return;
		}

		tcs.SetResult(null);
	}

	public override Boolean Recycle()
	{
		_baseTask = default!;
		_preProcess = default;
		_postProcess = default;
		_taskCompletionSource = default;

		// No cast is needed because this class is its own TTask.
		return Owner.Recycle(this);
	}

	#endregion
}

#endregion
//--------------------------------------------------------------------
#region CoreAsyncReusableRelayTaskB

internal sealed class CoreAsyncReusableRelayTaskB
	: CoreAsyncReusableRelayTask<CoreAsyncReusableRelayTaskB, Action>
{
	#region Constructors

	internal CoreAsyncReusableRelayTaskB(ICoreInstancePool<CoreAsyncReusableRelayTaskB> owner)
		: base(owner)
	{ }

	#endregion
	//--------------------------------------------------------------------
	#region Methods

	protected override Task InvokeAsync()
	{
		try
		{
			// An exception from the action is returned as a faulted task, which the base's await
			// rethrows into its catch.
			Action();
		}
		catch (Exception exception)
		{
			return Task.FromException(exception);
		}

		return Task.CompletedTask;
	}

	#endregion
}

#endregion
//--------------------------------------------------------------------
#region CoreAsyncReusableRelayTaskC

internal sealed class CoreAsyncReusableRelayTaskC
	: CoreAsyncReusableRelayTask<CoreAsyncReusableRelayTaskC, Func<Task>>
{
	#region Constructors

	internal CoreAsyncReusableRelayTaskC(ICoreInstancePool<CoreAsyncReusableRelayTaskC> owner)
		: base(owner)
	{ }

	#endregion
	//--------------------------------------------------------------------
	#region Methods

	protected override Task InvokeAsync() => Action();

	#endregion
}

#endregion
//--------------------------------------------------------------------
#region CoreAsyncReusableRelayTaskD

internal sealed class CoreAsyncReusableRelayTaskD
	: CoreAsyncReusableRelayTask<CoreAsyncReusableRelayTaskD, Func<ValueTask>>
{
	#region Constructors

	internal CoreAsyncReusableRelayTaskD(ICoreInstancePool<CoreAsyncReusableRelayTaskD> owner)
		: base(owner)
	{ }

	#endregion
	//--------------------------------------------------------------------
	#region Methods

	protected override Task InvokeAsync() => Action().AsTask();

	#endregion
}

#endregion
//--------------------------------------------------------------------
#region CoreAsyncReusableRelayTaskE

internal sealed class CoreAsyncReusableRelayTaskE<TResult>
	: CoreAsyncReusableRelayTaskBase<CoreAsyncReusableRelayTaskE<TResult>, TResult>
{
	#region Fields

	/// <summary>
	/// Another task object; its Run starts the work and its Task supplies the result or exception
	/// this instance passes on.
	/// </summary>
	private ICoreAsyncTask<TResult>? _baseTask;
	private Action? _preProcess;
	private Action? _postProcess;
	private TaskCompletionSource<TResult>? _taskCompletionSource;

	#endregion
	//--------------------------------------------------------------------
	#region Properties

	public override Task<TResult> Task => _taskCompletionSource!.Task;

	#endregion
	//--------------------------------------------------------------------
	#region Constructors

	internal CoreAsyncReusableRelayTaskE(ICoreInstancePool<CoreAsyncReusableRelayTaskE<TResult>> owner)
		: base(owner)
	{
		_baseTask = default!;
		_preProcess = default;
		_postProcess = default;
		_taskCompletionSource = default;
	}

	#endregion
	//--------------------------------------------------------------------
	#region Methods

	internal void Init(ICoreAsyncTask<TResult> baseTask,
	                   Action? preProcess,
	                   Action? postProcess)
	{
		_baseTask = baseTask;
		_preProcess = preProcess;
		_postProcess = postProcess;
		_taskCompletionSource = CoreAsyncTaskHelper.CreateCallerBoundTaskCompletionSource<TResult>();
	}

	public override void Run() => RunAsync().ConfigureAwait(false);
	async private Task RunAsync()
	{
		var tcs = _taskCompletionSource!;
		var postProcess = _postProcess;

		TResult result;
		try
		{
			_preProcess?.Invoke();
			try
			{
				// The wrapped task is started first and its Task is read afterwards; its outcome,
				// a value or an exception, becomes this instance's outcome.
				_baseTask!.Run();

				result = await _baseTask!.Task.ConfigureAwait(false);
			}
			finally
			{
				Recycle();
				postProcess?.Invoke();
			}
		}
		catch (Exception exception)
		{
			tcs.SetException(exception);
			return;
		}

		tcs.SetResult(result);
	}

	public override Boolean Recycle()
	{
		_baseTask = default!;
		_preProcess = default;
		_postProcess = default;
		_taskCompletionSource = default;

		return Owner.Recycle(this);
	}

	#endregion
}

#endregion
//--------------------------------------------------------------------
#region CoreAsyncReusableRelayTaskF

internal sealed class CoreAsyncReusableRelayTaskF<TResult>
	: CoreAsyncReusableRelayTask<CoreAsyncReusableRelayTaskF<TResult>, Func<TResult>, TResult>
{
	#region Constructors

	internal CoreAsyncReusableRelayTaskF(ICoreInstancePool<CoreAsyncReusableRelayTaskF<TResult>> owner)
		: base(owner)
	{ }

	#endregion
	//--------------------------------------------------------------------
	#region Methods

	protected override Task<TResult> InvokeAsync()
	{
		TResult result;
		try
		{
			// Synchronous call; the value or the exception is returned as a completed or faulted
			// task, so the base handles both through its await.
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
#region CoreAsyncReusableRelayTaskG

internal sealed class CoreAsyncReusableRelayTaskG<TResult>
	: CoreAsyncReusableRelayTask<CoreAsyncReusableRelayTaskG<TResult>, Func<Task<TResult>>, TResult>
{
	#region Constructors

	internal CoreAsyncReusableRelayTaskG(ICoreInstancePool<CoreAsyncReusableRelayTaskG<TResult>> owner)
		: base(owner)
	{ }

	#endregion
	//--------------------------------------------------------------------
	#region Methods

	protected override Task<TResult> InvokeAsync() => Action();

	#endregion
}

#endregion
//--------------------------------------------------------------------
#region CoreAsyncReusableRelayTaskH

internal sealed class CoreAsyncReusableRelayTaskH<TResult>
	: CoreAsyncReusableRelayTask<CoreAsyncReusableRelayTaskH<TResult>, Func<ValueTask<TResult>>, TResult>
{
	#region Constructors

	internal CoreAsyncReusableRelayTaskH(ICoreInstancePool<CoreAsyncReusableRelayTaskH<TResult>> owner)
		: base(owner)
	{ }

	#endregion
	//--------------------------------------------------------------------
	#region Methods

	protected override Task<TResult> InvokeAsync() => Action().AsTask();

	#endregion
}

#endregion
//####################################################################
#region CoreAsyncReusableRelayTaskBase<TTask>

internal abstract class CoreAsyncReusableRelayTaskBase<TTask> : ICoreAsyncTask, Reusable
	where TTask : CoreAsyncReusableRelayTaskBase<TTask>
{
	#region Properties

	/// <summary>
	/// Each subclass supplies this from its own per-run completion source.
	/// </summary>
	public abstract Task Task { get; }
	/// <summary>
	/// The pool that handed this instance out and takes it back in Recycle; the self-referencing
	/// constraint types it to the concrete class.
	/// </summary>
	protected ICoreInstancePool<TTask> Owner { get; }

	#endregion
	//--------------------------------------------------------------------
	#region Constructors

	protected CoreAsyncReusableRelayTaskBase(ICoreInstancePool<TTask> owner)
	{
		Owner = owner;
	}

	#endregion
	//--------------------------------------------------------------------
	#region Methods

	public abstract void Run();
	/// <summary>
	/// Subclasses clear their per-run state here and return the instance to Owner.
	/// </summary>
	public abstract Boolean Recycle();

	#endregion
}

#endregion
//####################################################################
#region CoreAsyncReusableRelayTaskBase<TTask, TResult>

internal abstract class CoreAsyncReusableRelayTaskBase<TTask, TResult>
	: ICoreAsyncTask<TResult>, Reusable
	where TTask : CoreAsyncReusableRelayTaskBase<TTask, TResult>
{
	#region Properties

	public abstract Task<TResult> Task { get; }
	protected ICoreInstancePool<TTask> Owner { get; }
	/// <summary>
	/// Explicit implementation so that code using the non-generic interface sees the same
	/// Task&lt;TResult&gt; as a plain Task.
	/// </summary>
	Task ICoreAsyncTask.Task => Task;

	#endregion
	//--------------------------------------------------------------------
	#region Constructors

	protected CoreAsyncReusableRelayTaskBase(ICoreInstancePool<TTask> owner) : base()
	{
		Owner = owner;
	}

	#endregion
	//--------------------------------------------------------------------
	#region Methods

	public abstract void Run();
	public abstract Boolean Recycle();

	#endregion
}

#endregion
