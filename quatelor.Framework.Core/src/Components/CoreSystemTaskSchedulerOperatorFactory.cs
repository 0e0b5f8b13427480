using System.Diagnostics;
using System.Threading;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Helpers;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components;

/// <summary>
/// Creates system task-scheduler operators backed by native managed threads.
/// </summary>
public sealed class CoreSystemTaskSchedulerOperatorFactory : CoreTaskSchedulerOperatorFactory, ICoreSystemTaskSchedulerOperatorFactory
{
	/// <summary>
	/// The dedicated thread factory is created lazily, on the first high-precision operator, so
	/// factories that never create one never build it.
	/// </summary>
	private readonly Lazy<ICoreDedicatedThreadFactory> _dedicatedThreadFactory;
	private readonly ICoreThreadFactory _threadFactory;
	private readonly ThreadPriority _threadPriority;
	private readonly string _dedicatedThreadNamePrefix;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ICoreDedicatedThreadFactory DedicatedThreadFactory => _dedicatedThreadFactory.Value;

	/// <summary>
	/// Initializes a new instance of the <see cref="CoreSystemTaskSchedulerOperatorFactory"/> class.
	/// </summary>
	/// <param name="tokenFactory">The token factory used to release created operator resources.</param>
	/// <param name="lockFactory">The lock factory used by the created native operator.</param>
	/// <param name="systemTimeProvider">The time provider used by fixed-mode wait and resume timing.</param>
	/// <param name="threadFactory">The thread factory used to lazily create the dedicated thread factory.</param>
	/// <param name="a">The optional associated object supplied for one-argument BASE call-shape compatibility.</param>
	/// <param name="threadPriority">The optional dedicated runner-thread priority. <c>null</c> applies the BASE default.</param>
	/// <param name="threadNamePrefix">The optional dedicated runner-thread name prefix. <c>null</c> applies the BASE default.</param>
	public CoreSystemTaskSchedulerOperatorFactory(
		ICoreOwnerTokenFactory tokenFactory,
		ICoreLockFactory lockFactory,
		ICoreSystemTimeProvider systemTimeProvider,
		ICoreThreadFactory threadFactory,
		NCObject? a = null,
		ThreadPriority? threadPriority = null,
		string? threadNamePrefix = null)
		: base(tokenFactory, lockFactory, systemTimeProvider)
	{
		if (threadFactory is null)
			throw new ArgumentNullException(nameof(threadFactory));

		_threadFactory = threadFactory;
		// Without an explicit priority, high-precision runner threads run at Highest.
		_threadPriority = threadPriority ?? ThreadPriority.Highest;
		// The prefix is filtered once in the constructor, so the lazy creation later needs no
		// argument handling.
		_dedicatedThreadNamePrefix = threadFactory.FilterThreadNamePrefix(threadNamePrefix, nameof(CoreSystemTaskSchedulerOperatorFactory) + ".Thread");
		_dedicatedThreadFactory = new Lazy<ICoreDedicatedThreadFactory>(CreateDedicatedThreadFactory);
	}

	/// <summary>
	/// Creates one native high-precision operator using this system factory's dedicated-thread execution profile.
	/// </summary>
	/// <param name="adapter">The adapter that owns the generic fixed-mode run loop.</param>
	/// <returns>The caller-owned high-precision operator token.</returns>
	protected override ICoreOwnerToken<ICoreTaskSchedulerOperator> CreateHighPrecisionOperator(ICoreTaskSchedulerOperatorAdapter adapter)
	{
		var instance = new CoreSystemTaskSchedulerHighPrecisionOperator(
			TokenFactory,
			LockFactory,
			SystemTimeProvider,
			adapter,
			DedicatedThreadFactory,
			_threadPriority);
		// Disposing the token calls Stop on the operator. The operator is exposed as the interface
		// type but stopped through the fixed-mode operator type.
		return TokenFactory.RelayToken
			.WithInstance<ICoreTaskSchedulerOperator, CoreTaskSchedulerFixedModeOperator>(instance)
			.Call(CoreTaskSchedulerFixedModeOperator.Stop)
			.Create();
	}

	private ICoreDedicatedThreadFactory CreateDedicatedThreadFactory()
	{
		return _threadFactory.CreateDedicatedThreadFactory(NCObject.Null, _dedicatedThreadNamePrefix);
	}
}
