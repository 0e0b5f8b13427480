/*
 * Abstract factory that builds task scheduler operators wrapped in owner tokens, choosing the
 * implementation from the requested mode. CreateOperator checks the adapter and dispatches on the
 * mode. The low-load variant is built here from the stored token and lock factories; the
 * high-precision variant is left to subclasses. The three constructor dependencies are
 * null-checked once and exposed to subclasses through read-only properties.
 */
using System;
using quatelor.Framework.Enums;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Fluent;
using quatelor.Framework.MemberTemplates;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components;

public abstract class CoreTaskSchedulerOperatorFactory : ICoreTaskSchedulerOperatorFactory
{
  protected ICoreOwnerTokenFactory TokenFactory { get; }
  protected ICoreLockFactory LockFactory { get; }
  protected ICoreSystemTimeProvider SystemTimeProvider { get; }


  protected CoreTaskSchedulerOperatorFactory(ICoreOwnerTokenFactory tokenFactory,
                                             ICoreLockFactory lockFactory,
                                             ICoreSystemTimeProvider systemTimeProvider)
  {
    if (tokenFactory == null) throw new ArgumentNullException(nameof(tokenFactory));
    if (lockFactory == null) throw new ArgumentNullException(nameof(lockFactory));
    if (systemTimeProvider == null) throw new ArgumentNullException(nameof(systemTimeProvider));
    TokenFactory = tokenFactory;
    LockFactory = lockFactory;
    SystemTimeProvider = systemTimeProvider;
  }


  public ICoreOwnerToken<ICoreTaskSchedulerOperator> CreateOperator(eCoreTaskSchedulerOperatorMode mode,
                                                                    ICoreTaskSchedulerOperatorAdapter adapter)
  {
    if (adapter == null) throw new ArgumentNullException(nameof(adapter));
    // Any mode value other than the two named cases, such as an undefined integer cast to the
    // enum, throws CoreArgumentOutOfRangeException carrying that value.
    switch (mode)
    {
      case eCoreTaskSchedulerOperatorMode.LowSystemLoad:
        return CreateLowSystemLoadOperator(adapter);
      case eCoreTaskSchedulerOperatorMode.HighPrecision:
        return CreateHighPrecisionOperator(adapter);
      default: throw new CoreArgumentOutOfRangeException(nameof(mode), mode);
    }
  }


  /// <summary>
  /// Subclasses supply the high-precision operator; the adapter reaching it has already been
  /// checked for null.
  /// </summary>
  protected abstract ICoreOwnerToken<ICoreTaskSchedulerOperator> CreateHighPrecisionOperator(
    ICoreTaskSchedulerOperatorAdapter adapter);


  protected virtual ICoreOwnerToken<ICoreTaskSchedulerOperator> CreateLowSystemLoadOperator(
    ICoreTaskSchedulerOperatorAdapter adapter)
  {
    var x = new CoreTaskSchedulerLowSystemLoadOperator(TokenFactory,
                                                       LockFactory,
                                                       adapter);
    // The relay token is built to call CoreTaskSchedulerFixedModeOperator.Stop on the operator,
    // while callers see it only as ICoreTaskSchedulerOperator.
    return TokenFactory.RelayToken.WithInstance<ICoreTaskSchedulerOperator,
                                                CoreTaskSchedulerFixedModeOperator>(x)
                       .Call(CoreTaskSchedulerFixedModeOperator.Stop)
                       .Create();
  }
}
