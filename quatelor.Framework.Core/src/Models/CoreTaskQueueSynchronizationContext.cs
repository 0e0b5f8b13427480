using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework.Models;

/// <summary>
/// Synchronization context that dispatches callbacks to a task queue.
/// </summary>
public sealed class CoreTaskQueueSynchronizationContext<TTaskQueue> : SynchronizationContext
                                                                     where TTaskQueue : class,
                                                                                        ICoreEnqueueOne<ICoreTask>,
                                                                                        ICoreIsThreadPoolThread
{
  /// <summary>
  /// Implements a task for <see cref="CoreTaskQueueSynchronizationContext{TTaskQueue}.Post"/>.
  /// </summary>
  private sealed class PostTask : ICoreTask
  {
    /// <summary>
    /// Invoked by <see cref="Run"/>.
    /// </summary>
    private readonly SendOrPostCallback _callback;

    /// <summary>
    /// Passed to <see cref="_callback"/>.
    /// </summary>
    private readonly object? _state;

    /// <summary>
    /// Construction.
    /// </summary>
    internal PostTask(SendOrPostCallback callback, object? state)
    {
      _callback = callback;
      _state = state;
    }

    /// <summary>
    /// <see cref="ICoreTask.Run"/>.
    /// </summary>
    public void Run()
    {
      // Nothing catches exceptions here, so a failing posted callback throws into whatever code
      // runs the queue.
      _callback(_state);
    }
  }

  /// <summary>
  /// Implements a task for <see cref="CoreTaskQueueSynchronizationContext{TTaskQueue}.Send"/>.
  /// </summary>
  private sealed class SendTask : ICoreTask
  {
    /// <summary>
    /// Invoked by <see cref="Run"/>.
    /// </summary>
    private readonly SendOrPostCallback _callback;

    /// <summary>
    /// Passed to <see cref="_callback"/>.
    /// </summary>
    private readonly object? _state;

    /// <summary>
    /// Set by <see cref="Run"/>, in case <see cref="_callback"/> throws.
    /// </summary>
    private readonly TaskCompletionSource<object?> _taskCompletionSource;

    /// <summary>
    /// Completed by <see cref="Run"/>, in case <see cref="_callback"/> doesn't throw.
    /// </summary>
    internal Task Task => _taskCompletionSource.Task;

    /// <summary>
    /// Construction.
    /// </summary>
    internal SendTask(SendOrPostCallback callback, object? state)
    {
      _callback = callback;
      _state = state;
      // Default options let continuations run synchronously on the thread that completes the
      // source, which here is the queue thread.
      _taskCompletionSource = new TaskCompletionSource<object?>(null);
    }

    /// <summary>
    /// <see cref="ICoreTask.Run"/>.
    /// </summary>
    public void Run()
    {
      try
      {
        _callback(_state);
      }
      catch (Exception exception)
      {
        // The exception is stored rather than rethrown, so the queue thread keeps running and the
        // failure surfaces in the waiting Send caller.
        _taskCompletionSource.SetException(exception);

        return;
      }

      _taskCompletionSource.SetResult(null);
    }
  }

  /// <summary>
  /// Used by <see cref="CreateCopy"/>, <see cref="Post"/>, <see cref="Send"/>.
  /// </summary>
  private readonly TTaskQueue _taskQueue;

  /// <summary>
  /// Construction.
  /// </summary>
  public CoreTaskQueueSynchronizationContext(
    TTaskQueue taskQueue)
  {
    if (taskQueue is null)
      throw new ArgumentNullException(nameof(taskQueue));

    _taskQueue = taskQueue;
  }

  /// <summary>
  /// <see cref="SynchronizationContext.CreateCopy"/>.
  /// </summary>
  public override SynchronizationContext CreateCopy() => new CoreTaskQueueSynchronizationContext<TTaskQueue>(_taskQueue);

  /// <summary>
  /// <see cref="SynchronizationContext.Post"/>.
  /// </summary>
  public override void Post(
    SendOrPostCallback? d,
    object? state)
  {
    if (d is null)
      throw new ArgumentNullException(nameof(d));

    var task = new PostTask(d, state);

    _taskQueue.Enqueue(task);
  }

  /// <summary>
  /// <see cref="SynchronizationContext.Send"/>.
  /// </summary>
  public override void Send(
    SendOrPostCallback? d,
    object? state)
  {
    if (d is null)
      throw new ArgumentNullException(nameof(d));

    // On the queue's own thread, enqueuing and then waiting would block the only thread able to
    // run the task, so the callback runs inline and its exceptions propagate unwrapped.
    if (_taskQueue.IsThreadPoolThread())
      // Prevent possible deadlock.
      d(state);
    else
    {
      var task = new SendTask(d, state);

      _taskQueue.Enqueue(task);

      // Blocks until the queue has run the task; a callback failure comes back wrapped in an
      // AggregateException, not as the original exception. If the queue never runs the task, this
      // waits forever.
      task.Task.Wait();
    }
  }

  public override bool Equals(
    object? obj)
  {
    var taskQueueSynchronizationContext = obj as CoreTaskQueueSynchronizationContext<TTaskQueue>;

    // Because of the class constraint, == compares queue references, so contexts are equal when
    // they share one queue, such as a context and its CreateCopy result.
    return (taskQueueSynchronizationContext is not null) && (_taskQueue == taskQueueSynchronizationContext._taskQueue);
  }

  /// <summary>
  /// Hashes the queue so that contexts which are equal also share a hash code.
  /// </summary>
  public override int GetHashCode() => _taskQueue.GetHashCode();
}
