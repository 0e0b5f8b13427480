/*
 * Abstract factory that builds thread dispatchers, each driven by a runner and handed out inside
 * an owner token. Every CreateDispatcher overload first obtains a runner token, then constructs
 * the dispatcher around the runner. It then links the runner token to the dispatcher's token
 * through Dispose(ownerToken), so the runner is tied to the dispatcher's token. A runner is either
 * dynamic, fed through the injected thread pool queue, or dedicated, started through the abstract
 * StartDedicatedRunner that subclasses implement. All dependencies are null-checked in the
 * constructor and shared by every dispatcher the factory creates.
 */
using System;
using System.Collections.Generic;
using quatelor.Framework.Enums;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Helpers;
using quatelor.Framework.MemberTemplates;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components;

public abstract class CoreThreadDispatcherFactory : ICoreThreadDispatcherFactory
{
  private readonly ICoreTaskFactory _taskFactory;
  private readonly ICoreTaskScheduler _taskScheduler;
  private readonly ICoreOwnerTokenFactory _tokenFactory;
  private readonly ICoreDispatcherSignalFactory _dispatcherSignalFactory;
  private readonly ICoreLockFactory _lockFactory;
  private readonly ICoreCollectionFactory _collectionFactory;
  private readonly ICoreSystemTimeProvider _systemTimeProvider;
  /// <summary>
  /// Only dynamic runners receive this queue; dedicated runners start through StartDedicatedRunner
  /// instead.
  /// </summary>
  private readonly ICoreEnqueueOne<ICoreTask> _threadPool;


  protected CoreThreadDispatcherFactory(ICoreTaskFactory taskFactory,
                                        ICoreTaskScheduler taskScheduler,
                                        ICoreOwnerTokenFactory tokenFactory,
                                        ICoreDispatcherSignalFactory dispatcherSignalFactory,
                                        ICoreLockFactory lockFactory,
                                        ICoreCollectionFactory collectionFactory,
                                        ICoreSystemTimeProvider systemTimeProvider,
                                        ICoreEnqueueOne<ICoreTask> threadPool)
  {
    if (taskFactory == null) throw new ArgumentNullException(nameof(taskFactory));
    if (taskScheduler == null) throw new ArgumentNullException(nameof(taskScheduler));
    if (tokenFactory == null) throw new ArgumentNullException(nameof(tokenFactory));
    if (dispatcherSignalFactory == null) throw new ArgumentNullException(nameof(dispatcherSignalFactory));
    if (lockFactory == null) throw new ArgumentNullException(nameof(lockFactory));
    if (collectionFactory == null) throw new ArgumentNullException(nameof(collectionFactory));
    if (systemTimeProvider == null) throw new ArgumentNullException(nameof(systemTimeProvider));
    if (threadPool == null) throw new ArgumentNullException(nameof(threadPool));
    _taskFactory = taskFactory;
    _taskScheduler = taskScheduler;
    _tokenFactory = tokenFactory;
    _dispatcherSignalFactory = dispatcherSignalFactory;
    _lockFactory = lockFactory;
    _collectionFactory = collectionFactory;
    _systemTimeProvider = systemTimeProvider;
    _threadPool = threadPool;
  }


  /// <summary>
  /// Builds a dispatcher without a priority type parameter; ncObject and initialCapacityPerPriority
  /// are passed through to CoreThreadDispatcher unchanged.
  /// </summary>
  public ICoreOwnerToken<ICoreThreadDispatcher> CreateDispatcher(NCObject? ncObject = null,
                                                                 bool useDedicatedThread = true,
                                                                 int? initialCapacityPerPriority = null)
  {
    // The runner is created before the dispatcher, so the try block below must release its token
    // if anything afterward fails.
    var (ownerToken, runner) = CreateRunner(useDedicatedThread);
    try
    {
      var dispatcher = new CoreThreadDispatcher(_taskFactory,
                                                _taskScheduler,
                                                _tokenFactory,
                                                _dispatcherSignalFactory,
                                                _lockFactory,
                                                _collectionFactory,
                                                runner,
                                                ncObject,
                                                initialCapacityPerPriority);
      // The dispatcher's token is built with Dispose(ownerToken), which attaches the runner token
      // to it; from here on the caller owns both through one token.
      return _tokenFactory.DisposeToken.WithInstance<ICoreThreadDispatcher>(dispatcher)
                          .Dispose(ownerToken)
                          .Create();
    }
    catch
    {
      // Releases the runner when dispatcher construction or token building throws, then rethrows
      // the original exception with its stack trace intact.
      ownerToken.Dispose();
      throw;
    }
  }


  public ICoreOwnerToken<ICoreThreadDispatcher<TPriority>> CreateDispatcher<TPriority>(NCObject? ncObject = null,
    bool useDedicatedThread = true,
    int? initialCapacityPerPriority = null,
    Func<TPriority>? getDefaultPriority = null,
    Func<TPriority, (bool, TPriority)>? getNextHigherPriority = null,
    IComparer<TPriority>? priorityComparer = null,
    IEqualityComparer<TPriority>? priorityEqualityComparer = null)
  {
    // Only when TPriority is exactly eCoreDispatcherPriority and no default is given does the
    // default become Normal. The cast goes through object because a generic TPriority cannot be
    // converted directly from the enum. Any other priority type with a null getDefaultPriority is
    // passed on as null.
    if (getDefaultPriority == null && typeof(TPriority) == typeof(eCoreDispatcherPriority))
      getDefaultPriority = () => (TPriority)(object)eCoreDispatcherPriority.Normal;
    var (ownerToken, runner) = CreateRunner(useDedicatedThread);
    try
    {
      var dispatcher = new CoreThreadDispatcher<TPriority>(_taskFactory,
                                                           _taskScheduler,
                                                           _tokenFactory,
                                                           _dispatcherSignalFactory,
                                                           _lockFactory,
                                                           _collectionFactory,
                                                           runner,
                                                           ncObject,
                                                           initialCapacityPerPriority,
                                                           getDefaultPriority,
                                                           getNextHigherPriority,
                                                           priorityComparer,
                                                           priorityEqualityComparer);
      return _tokenFactory.DisposeToken.WithInstance<ICoreThreadDispatcher<TPriority>>(dispatcher)
        .Dispose(ownerToken)
        .Create();
    }
    catch
    {
      ownerToken.Dispose();
      throw;
    }
  }


  /// <summary>
  /// Overload that takes an explicit priority set instead of a next-higher-priority function; the
  /// set goes straight to the dispatcher constructor.
  /// </summary>
  public ICoreOwnerToken<ICoreThreadDispatcher<TPriority>> CreateDispatcher<TPriority>(IEnumerable<TPriority> priorities,
    NCObject? ncObject = null,
    bool useDedicatedThread = true,
    int? initialCapacityPerPriority = null,
    Func<TPriority>? getDefaultPriority = null,
    IComparer<TPriority>? priorityComparer = null,
    IEqualityComparer<TPriority>? priorityEqualityComparer = null)
  {
    // Checked before CreateRunner, so a null set fails without a runner ever being started or
    // released.
    if (priorities == null)
      throw new ArgumentNullException(nameof(priorities));
    var (ownerToken, runner) = CreateRunner(useDedicatedThread);
    try
    {
      var dispatcher = new CoreThreadDispatcher<TPriority>(_taskFactory,
                                                           _taskScheduler,
                                                           _tokenFactory,
                                                           _dispatcherSignalFactory,
                                                           _lockFactory,
                                                           _collectionFactory,
                                                           runner,
                                                           priorities,
                                                           ncObject,
                                                           initialCapacityPerPriority,
                                                           getDefaultPriority,
                                                           priorityComparer,
                                                           priorityEqualityComparer);
      return _tokenFactory.DisposeToken.WithInstance<ICoreThreadDispatcher<TPriority>>(dispatcher)
                          .Dispose(ownerToken)
                          .Create();
    }
    catch
    {
      ownerToken.Dispose();
      throw;
    }
  }


  /// <summary>
  /// Receives the dedicated runner's run loop; subclasses decide what thread or mechanism executes
  /// it.
  /// </summary>
  protected abstract void StartDedicatedRunner(Action run);


  private ICoreOwnerToken<CoreThreadDispatcherRunner> CreateRunner(bool useDedicatedThread)
  {
    // useDedicatedThread defaults to true in every CreateDispatcher overload, so false must be
    // passed explicitly to get a dynamic runner.
    if (!useDedicatedThread) return CreateDynamicRunner();
    return CreateDedicatedRunner();
  }


  private ICoreOwnerToken<CoreThreadDispatcherRunner> CreateDynamicRunner()
  {
    var dynamicRunner = new CoreThreadDispatcherDynamicRunner(_lockFactory,
                                                              _taskFactory,
                                                              _threadPool,
                                                              _systemTimeProvider);
    // A dummy token has no cleanup call attached, unlike the dedicated runner's relay token.
    return _tokenFactory.DummyToken.WithInstance<CoreThreadDispatcherRunner>(dynamicRunner)
                        .Create();
  }


  private ICoreOwnerToken<CoreThreadDispatcherRunner> CreateDedicatedRunner()
  {
    // StartDedicatedRunner is passed as a method group, so the runner calls back into the subclass
    // when it starts.
    var dedicatedRunner = new CoreThreadDispatcherDedicatedRunner(_lockFactory,
                                                                  StartDedicatedRunner);
    // The token is built, with a call to CoreThreadDispatcherDedicatedRunner.Stop attached, before
    // Start runs, so a failing Start can be undone by disposing it.
    var runnerToken = _tokenFactory.RelayToken
      .WithInstance<CoreThreadDispatcherRunner, CoreThreadDispatcherDedicatedRunner>(dedicatedRunner)
      .Call(CoreThreadDispatcherDedicatedRunner.Stop)
      .Create();
    try
    {
      // Start runs only after the token exists; if it throws, the catch disposes the token and
      // rethrows instead of returning a half-started runner.
      dedicatedRunner.Start();
    }
    catch
    {
      runnerToken.Dispose();
      throw;
    }

    return runnerToken;
  }
}
