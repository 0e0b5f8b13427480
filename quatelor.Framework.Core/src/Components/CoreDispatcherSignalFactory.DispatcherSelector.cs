/*
 * Two nested selectors form the dispatcher step of the fluent signal chain. Each public On checks
 * its argument for null, wraps the dispatcher where needed, and hands it with the owning factory
 * to a new action selector. The selector for TInstance builds a relay factory instead, and all its
 * public overloads pass through its private On.
 */
using System;
using quatelor.Framework.Fluent;
using quatelor.Framework.MemberTemplates;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components;

/// <summary>
/// The dispatcher step: picks the dispatcher (and priority) that the signals will queue on.
/// </summary>
public sealed partial class CoreDispatcherSignalFactory
{
	private sealed class DispatcherSelector : ICoreDispatcherSignalFactoryDispatcherSelector
	{
		/// <summary>
		/// The factory that created this step; each action selector returned here receives this
		/// same owner.
		/// </summary>
		private readonly CoreDispatcherSignalFactory _owner;

		internal DispatcherSelector(CoreDispatcherSignalFactory owner)
		{
			_owner = owner;
		}

		public ICoreDispatcherSignalFactoryActionSelector On(ICoreEnqueueOne<ICoreTask> dispatcher)
		{
			if (dispatcher is null)
				throw new ArgumentNullException(nameof(dispatcher));

			// A dispatcher without a priority goes to the action selector as it is, with no relay
			// around it.
			return new ActionSelector(_owner, dispatcher);
		}

		public ICoreDispatcherSignalFactoryActionSelector On<TPriority>(ICoreEnqueueOne<TPriority, ICoreTask> dispatcher, TPriority priority)
		{
			if (dispatcher is null)
				throw new ArgumentNullException(nameof(dispatcher));

			// The priority is bound once, here, into the relay that is handed on in place of the
			// dispatcher.
			return new ActionSelector(_owner, new DispatcherRelay<TPriority>(dispatcher, priority));
		}

		/// <summary>
		/// The priority type is found at run time among the dispatcher's keyed enqueue interfaces.
		/// </summary>
		public ICoreDispatcherSignalFactoryActionSelector DynamicOn(ICoreEnqueueOne<ICoreTask> dispatcher, object priority)
		{
			if (dispatcher is null)
				throw new ArgumentNullException(nameof(dispatcher));

			return new ActionSelector(_owner, _owner.CreateDispatcherRelay(dispatcher, priority));
		}
	}

	private sealed partial class DispatcherSelector<TInstance>
	{
		private readonly CoreDispatcherSignalFactory _owner;

		internal DispatcherSelector(CoreDispatcherSignalFactory owner)
		{
			_owner = owner;
		}

		public ICoreDispatcherSignalFactoryActionSelector<TInstance> On(ICoreEnqueueOne<ICoreTask> dispatcher)
		{
			if (dispatcher is null)
				throw new ArgumentNullException(nameof(dispatcher));

			// One fixed dispatcher is wrapped in DispatcherRelayFactory1. The prioritised overload
			// below ends in the same relay factory type.
			return On(new DispatcherRelayFactory1<TInstance>(dispatcher));
		}

		public ICoreDispatcherSignalFactoryActionSelector<TInstance> On(Func<TInstance, ICoreEnqueueOne<ICoreTask>> dispatcherSelector)
		{
			if (dispatcherSelector is null)
				throw new ArgumentNullException(nameof(dispatcherSelector));

			// The selector function is only null-checked at this step; it is not called here.
			return On(new DispatcherRelayFactory2<TInstance>(dispatcherSelector));
		}

		public ICoreDispatcherSignalFactoryActionSelector<TInstance> On<TPriority>(ICoreEnqueueOne<TPriority, ICoreTask> dispatcher, TPriority priority)
		{
			if (dispatcher is null)
				throw new ArgumentNullException(nameof(dispatcher));

			// The priority is first bound in a DispatcherRelay, and that relay then goes into
			// DispatcherRelayFactory1 like a plain dispatcher.
			return On(new DispatcherRelayFactory1<TInstance>(new DispatcherRelay<TPriority>(dispatcher, priority)));
		}

		/// <summary>
		/// Takes the base type DispatcherRelayFactory&lt;TInstance&gt;, so both relay factory kinds
		/// end in a new action selector with the owner.
		/// </summary>
		private ActionSelector<TInstance> On(DispatcherRelayFactory<TInstance> dispatcherRelayFactory)
			=> new(_owner, dispatcherRelayFactory);
	}
}
