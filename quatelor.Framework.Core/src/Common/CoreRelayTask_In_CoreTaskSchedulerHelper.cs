using quatelor.Framework.Models;
using System;
using Reusable = quatelor.Framework.MemberTemplates.ICoreReusable;

namespace quatelor.Framework.Common;

#region CoreRelayTaskA

/// <summary>
/// Runs a task between the optional pre-action and post-action; the post-action runs even when
/// the task throws, and the exception goes on to the caller.
/// </summary>
internal sealed class CoreRelayTaskA : ICoreTask
{
	private readonly ICoreTask _baseTask;
	private readonly Action? _preProcess;
	private readonly Action? _postProcess;

	internal CoreRelayTaskA(ICoreTask baseTask, Action? preProcess, Action? postProcess)
	{
		_baseTask = baseTask;
		_preProcess = preProcess;
		_postProcess = postProcess;
	}

	public void Run()
	{
		_preProcess?.Invoke();
		try
		{
			_baseTask.Run();
		}
		finally
		{
			_postProcess?.Invoke();
		}
	}
}

#endregion
//--------------------------------------------------------------------
#region CoreRelayTaskB

/// <summary>
/// Same as CoreRelayTaskA for a delegate.
/// </summary>
internal sealed class CoreRelayTaskB : ICoreTask
{
	private readonly Action _action;
	private readonly Action? _preProcess;
	private readonly Action? _postProcess;

	internal CoreRelayTaskB(Action action, Action? preProcess, Action? postProcess)
	{
		_action = action;
		_preProcess = preProcess;
		_postProcess = postProcess;
	}

	public void Run()
	{
		_preProcess?.Invoke();
		try
		{
			_action();
		}
		finally
		{
			_postProcess?.Invoke();
		}
	}
}

#endregion
//####################################################################
#region CoreReusableRelayTaskA

/// <summary>
/// Pooled form of CoreRelayTaskA: Init binds the work, and the instance goes back to its pool once
/// it has run.
/// </summary>
internal sealed class CoreReusableRelayTaskA : ICoreTask, Reusable
{
	private readonly ICoreInstancePool<CoreReusableRelayTaskA> _owner;
	private ICoreTask? _baseTask;
	private Action? _preProcess;
	private Action? _postProcess;

	internal CoreReusableRelayTaskA(ICoreInstancePool<CoreReusableRelayTaskA> owner)
	{
		_owner = owner;
	}

	internal void Init(ICoreTask baseTask, Action? preProcess, Action? postProcess)
	{
		_baseTask = baseTask;
		_preProcess = preProcess;
		_postProcess = postProcess;
	}

	public void Run()
	{
		var baseTask = _baseTask!;
		var preProcess = _preProcess;
		var postProcess = _postProcess;
		// Back in the pool before the work runs, so the work may enqueue again without waiting
		// for a new instance.
		Recycle();

		preProcess?.Invoke();
		try
		{
			baseTask.Run();
		}
		finally
		{
			postProcess?.Invoke();
		}
	}

	public bool Recycle()
	{
		_baseTask = null;
		_preProcess = null;
		_postProcess = null;

		return _owner.Recycle(this);
	}
}

#endregion
//--------------------------------------------------------------------
#region CoreReusableRelayTaskB

/// <summary>
/// Pooled form of CoreRelayTaskB.
/// </summary>
internal sealed class CoreReusableRelayTaskB : ICoreTask, Reusable
{
	private readonly ICoreInstancePool<CoreReusableRelayTaskB> _owner;
	private Action? _action;
	private Action? _preProcess;
	private Action? _postProcess;

	internal CoreReusableRelayTaskB(ICoreInstancePool<CoreReusableRelayTaskB> owner)
	{
		_owner = owner;
	}

	internal void Init(Action action, Action? preProcess, Action? postProcess)
	{
		_action = action;
		_preProcess = preProcess;
		_postProcess = postProcess;
	}

	public void Run()
	{
		var action = _action!;
		var preProcess = _preProcess;
		var postProcess = _postProcess;
		Recycle();

		preProcess?.Invoke();
		try
		{
			action();
		}
		finally
		{
			postProcess?.Invoke();
		}
	}

	public bool Recycle()
	{
		_action = null;
		_preProcess = null;
		_postProcess = null;

		return _owner.Recycle(this);
	}
}

#endregion
