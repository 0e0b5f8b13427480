/*
 * Adapts a delegate from instance to dispatcher signal into the factory interface, and
 * CreateDispatcherSignal just runs that delegate for the given instance.
 */
using System;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components;

internal sealed class CoreDispatcherSignalFactory<TInstance, TDispatcherSignal> : ICoreDispatcherSignalFactory<TInstance, TDispatcherSignal>
	where TInstance : class
	where TDispatcherSignal : class, ICoreDispatcherSignalBase
{
	private readonly Func<TInstance, TDispatcherSignal> _createDispatcherSignal;

	internal CoreDispatcherSignalFactory(Func<TInstance, TDispatcherSignal> createDispatcherSignal)
	{
		_createDispatcherSignal = createDispatcherSignal;
	}

	public TDispatcherSignal CreateDispatcherSignal(TInstance instance) => _createDispatcherSignal(instance);
}
