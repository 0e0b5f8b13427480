/*
 * Central factory for threading components: dedicated thread factories and pools, task queues fed
 * by a thread pool or a SynchronizationContext, and throttled task queues. Shared dependencies go
 * into every object it creates, and thread name prefixes pass through FilterThreadNamePrefix
 * before use. The default and system thread pools are not resolved in the constructor. They are
 * resolved lazily from the injected instance provider on first access, and resolution fails with
 * CoreUnknownTypeException when the provider has no matching instance.
 */
using System;
using System.Diagnostics;
using System.Threading;
using quatelor.Framework.Enums;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Fluent;
using quatelor.Framework.MemberTemplates;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components;

public sealed class CoreThreadFactory : CoreThreadFactoryBase, ICoreThreadFactory
{
  private readonly ICoreIsThreadPoolThreadTracker _isThreadPoolThreadTracker;
  private readonly ICoreTaskFactory _taskFactory;
  private readonly ICoreLockFactory _lockFactory;
  private readonly ICoreCollectionFactory _collectionFactory;
  private readonly ICoreSystemTimeProvider _systemTimeProvider;
  private readonly ICoreInstanceProvider<ICoreThreadPool> _threadPoolProvider;
  private readonly Lazy<ICoreThreadPool> _defaultThreadPool;
  private readonly Lazy<ICoreSystemThreadPool> _systemThreadPool;


  /// <summary>
  /// The base receives the name "CoreThreadFactory.Thread" together with the tracker and task
  /// factory; only the remaining four dependencies are null-checked here.
  /// </summary>
  public CoreThreadFactory(ICoreIsThreadPoolThreadTracker isThreadPoolThreadTracker,
                           ICoreTaskFactory taskFactory,
                           ICoreLockFactory lockFactory,
                           ICoreCollectionFactory collectionFactory,
                           ICoreSystemTimeProvider systemTimeProvider,
                           ICoreInstanceProvider<ICoreThreadPool> threadPoolProvider)
    : base("CoreThreadFactory.Thread",
           isThreadPoolThreadTracker,
           taskFactory)
  {
    if (lockFactory == null) throw new ArgumentNullException(nameof(lockFactory));
    if (collectionFactory == null) throw new ArgumentNullException(nameof(collectionFactory));
    if (systemTimeProvider == null) throw new ArgumentNullException(nameof(systemTimeProvider));
    if (threadPoolProvider == null) throw new ArgumentNullException(nameof(threadPoolProvider));
    _isThreadPoolThreadTracker = isThreadPoolThreadTracker;
    _taskFactory = taskFactory;
    _lockFactory = lockFactory;
    _collectionFactory = collectionFactory;
    _systemTimeProvider = systemTimeProvider;
    _threadPoolProvider = threadPoolProvider;
    // Resolved on first access, so a missing registration throws only when the property is read.
    // Thread-safety mode true means concurrent first reads are synchronized, and a resolver
    // exception is cached and thrown again on later reads.
    _defaultThreadPool = new Lazy<ICoreThreadPool>(GetDefaultThreadPool, true);
    // Resolves the system pool through the generic resolver with ICoreSystemThreadPool as the
    // requested type.
    _systemThreadPool = new Lazy<ICoreSystemThreadPool>(GetGenericThreadPool<ICoreSystemThreadPool>, true);
  }


  /// <summary>
  /// Returns the trimmed prefix, or fallbackValue when the prefix is null or only whitespace. For
  /// example, "  Worker " gives "Worker", while "   " becomes empty after trimming and so gives the
  /// fallback. A null fallback throws even when a usable prefix is supplied.
  /// </summary>
  public string FilterThreadNamePrefix(string? prefix,
                                       string fallbackValue)
  {
    if (fallbackValue == null) throw new ArgumentNullException(nameof(fallbackValue));
    if (prefix != null)
    {
      prefix = prefix.Trim();
      if (prefix.Length == 0) prefix = null;
    }

    return prefix ?? fallbackValue;
  }


  /// <summary>
  /// Hidden from the debugger's variable views, so inspecting the factory does not read the
  /// property and trigger lazy resolution.
  /// </summary>
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public ICoreThreadPool DefaultThreadPool => _defaultThreadPool.Value;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public ICoreSystemThreadPool SystemThreadPool => _systemThreadPool.Value;


  /// <summary>
  /// The prefix is filtered with "CoreDedicatedThreadPool.Thread" as the fallback, and the base's
  /// ThreadFactoryIdentity is passed on to the new factory.
  /// </summary>
  public ICoreDedicatedThreadFactory CreateDedicatedThreadFactory(NCObject? ncObject = null,
    string? threadNamePrefix = null)
    => new CoreDedicatedThreadFactory(threadNamePrefix: FilterThreadNamePrefix(threadNamePrefix,
        "CoreDedicatedThreadPool.Thread"),
      _isThreadPoolThreadTracker,
      _taskFactory,
      ncObject,
      ThreadFactoryIdentity);


  public ICoreDedicatedThreadPool CreateDedicatedThreadPool(NCObject? ncObject = null,
    eCorePriority5 defaultPriority = eCorePriority5.Lowest,
    int? initialCapacityPerPriority = null,
    ThreadPriority threadPriority = ThreadPriority.Normal,
    int threadCountMin = 0,
    int threadCountMax = 0,
    string? threadNamePrefix = null,
    TimeSpan? threadAutoDisposeDelay = null)
  {
    // Each pool gets its own thread factory built with the same ncObject and prefix. The thread
    // counts, priorities and delay are passed on without any range check here.
    var threadFactory = CreateDedicatedThreadFactory(ncObject, threadNamePrefix);
    return new CoreDedicatedThreadPool(_taskFactory,
                                       _isThreadPoolThreadTracker,
                                       _lockFactory,
                                       _collectionFactory,
                                       threadFactory,
                                       _systemTimeProvider,
                                       ncObject,
                                       defaultPriority,
                                       initialCapacityPerPriority,
                                       threadPriority,
                                       threadCountMin,
                                       threadCountMax,
                                       threadAutoDisposeDelay);
  }


  public ICoreTaskQueue CreateTaskQueue(ICoreEnqueueOne<ICoreTask> threadPool,
                                        NCObject? ncObject = null,
                                        eCorePriority5 defaultPriority = eCorePriority5.Lowest,
                                        int? initialCapacityPerPriority = null)
  {
    // Only the queue is checked here; ncObject and initialCapacityPerPriority may be null and go
    // to CoreTaskQueue as given.
    if (threadPool == null) throw new ArgumentNullException(nameof(threadPool));

    return new CoreTaskQueue(threadPool,
                             _taskFactory,
                             _isThreadPoolThreadTracker,
                             _lockFactory,
                             _collectionFactory,
                             ncObject,
                             defaultPriority,
                             initialCapacityPerPriority);
  }


  public ICoreTaskQueue CreateTaskQueue(SynchronizationContext context,
                                        NCObject? ncObject = null,
                                        eCorePriority5 defaultPriority = eCorePriority5.Lowest,
                                        int? initialCapacityPerPriority = null)
  {
    if (context == null) throw new ArgumentNullException(nameof(context));
    // The context is wrapped in a relay, so the task queue's Enqueue calls become Post calls on
    // that context.
    return new CoreTaskQueue(new SynchronizationContextQueueRelay(context),
                             _taskFactory,
                             _isThreadPoolThreadTracker,
                             _lockFactory,
                             _collectionFactory,
                             ncObject,
                             defaultPriority,
                             initialCapacityPerPriority);
  }


  public ICoreThrottledTaskQueue CreateThrottledTaskQueue(
    ICoreEnqueueOne<ICoreTask> threadPool,
    NCObject? ncObject = null,
    eCorePriority5 defaultPriority = eCorePriority5.Lowest,
    int? initialCapacityPerPriority = null,
    int maxNumberOfParallelTasks = 1)
  {
    if (threadPool == null) throw new ArgumentNullException(nameof(threadPool));
    // Zero passes this check and is handed to CoreThrottledTaskQueue as is; only negative values
    // throw, reporting 0 as the lowest accepted value.
    if (maxNumberOfParallelTasks < 0)
      throw new CoreArgumentValueTooLowException(nameof(maxNumberOfParallelTasks),
                                                 maxNumberOfParallelTasks,
                                                 0);
    return new CoreThrottledTaskQueue(threadPool,
                                      _taskFactory,
                                      _isThreadPoolThreadTracker,
                                      _lockFactory,
                                      _collectionFactory,
                                      ncObject,
                                      defaultPriority,
                                      initialCapacityPerPriority,
                                      maxNumberOfParallelTasks);
  }


  private ICoreThreadPool GetDefaultThreadPool()
  {
    // Failure to find a default instance is reported with the ICoreThreadPool type, and Lazy
    // stores that exception for later reads.
    if (!_threadPoolProvider.TryGetDefaultInstance(out var result))
      throw new CoreUnknownTypeException(typeof(ICoreThreadPool));
    return result;
  }


  private TThreadPool GetGenericThreadPool<TThreadPool>()
    where TThreadPool : class, ICoreThreadPool
  {
    // Requests an instance of the concrete pool interface rather than the default; the class
    // constraint lets the out value be a reference of TThreadPool.
    if (!_threadPoolProvider.TryGetInstanceOf<TThreadPool>(out var result))
    {
      throw new CoreUnknownTypeException(typeof(TThreadPool));
    }

    return result;
  }


  /// <summary>
  /// Adapts a SynchronizationContext to the single-item enqueue interface, so each task runs
  /// wherever the context posts its callbacks.
  /// </summary>
  private sealed class SynchronizationContextQueueRelay : ICoreEnqueueOne<ICoreTask>
  {
    /// <summary>
    /// One delegate instance is created in the static constructor and reused for every Post.
    /// </summary>
    private static readonly SendOrPostCallback _runTask;
    private readonly SynchronizationContext _context;


    static SynchronizationContextQueueRelay() => _runTask = RunTask;
    /// <summary>
    /// The state is the task passed to Post by Enqueue, which rejects null, so the cast and the
    /// null-forgiving operator hold for every call.
    /// </summary>
    private static void RunTask(object? state) => ((ICoreTask)state!).Run();


    internal SynchronizationContextQueueRelay(SynchronizationContext context) => _context = context;


    public void Enqueue(ICoreTask item)
    {
      if (item == null) throw new ArgumentNullException(nameof(item));
      // Post is asynchronous for the context, so Enqueue returns before the task runs, and the
      // task runs on whatever thread the context chooses.
      _context.Post(_runTask, item);
    }
  }
}
