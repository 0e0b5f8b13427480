/*
 * Turns many parameterless Invoke calls into one pending flush. The first signal since the last
 * flush calls BeginFlush, and Flush then runs the invocator once when coalescing or once per
 * counted signal otherwise.
 */
using quatelor.Framework.Enums;
using quatelor.Framework.Exceptions;
using quatelor.Framework.MemberTemplates;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace quatelor.Framework.Models;

internal sealed class CoreDispatcherSignal(
	ICoreEnqueueOne<ICoreTask> dispatcher,
	CoreDispatcherSignalInvocatorBase invocator,
	bool coalesceSignals
	)
	: CoreDispatcherSignalBase(dispatcher), ICoreDispatcherSignal
{
	private readonly CoreDispatcherSignalInvocatorBase _invocator = invocator;
	/// <summary>
	/// 0 means no flush is pending. When coalescing, it only ever holds 0 or 1.
	/// </summary>
	private int _signalCounter = 0;

	public override int ParameterCount => 0;
	public override IReadOnlyList<TypeInfo> ParameterTypeInfos => EmptyParameterTypeInfos;
	public override IReadOnlyList<System.Type> ParameterTypes => EmptyParameterTypes;
	public override bool IsCoalescingSignals { get; } = coalesceSignals;
	public override eCoreDispatcherCoalesceMode CoalesceMode => default;

	/// <summary>
	/// A null or empty argument array is accepted, and any argument throws.
	/// </summary>
	public override void DynamicInvoke(params object[] parameter)
	{
		var length = parameter?.Length ?? 0;
		if (length > 0)
			throw new CoreCollectionTooLargeException(nameof(parameter));

		Invoke();
	}
	public void Invoke()
	{
		if (IsCoalescingSignals)
		{
			if (Interlocked.CompareExchange(ref _signalCounter, 1, 0) == 0)
				BeginFlush();
		}
		else
		{
			// Example: three calls before Flush leave the counter at 3, with a single BeginFlush
			// from the first.
			if (Interlocked.Increment(ref _signalCounter) == 1)
				BeginFlush();
		}
	}
	protected override void Flush()
	{
		if (IsCoalescingSignals)
		{
			// Reset before invoking, so a signal raised during the invocator starts a new flush.
			_signalCounter = 0;
			_invocator.Invoke();
		}
		else
		{
			var snapshot = _signalCounter;
			int comparand;
			int doDispatchCount;
			// Retries until it swaps in 0 from the value it last read, so signals added meanwhile
			// are taken too. The swapped-out value becomes the dispatch count.
			while (snapshot != (doDispatchCount = Interlocked.CompareExchange(ref _signalCounter, 0, comparand = snapshot)))
			{
				snapshot = doDispatchCount;
			}

			for (var ii = 0; ii < doDispatchCount; ii++)
			{
				_invocator.Invoke();
			}
		}
	}
}
