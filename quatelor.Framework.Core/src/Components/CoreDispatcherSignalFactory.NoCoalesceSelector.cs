/*
 * Adds the fluent-builder pieces of the dispatcher signal factory. Three On overloads check their
 * delegates and wrap dispatcher and priority selection into relay factory objects, which they hand
 * to another On overload. The selectors let a caller pick coalescing or not: each choice is built
 * once, cached as a Successor, and calls back into the creation delegate with true or false. A
 * wrapper exposes the typed selector through the base-signal interfaces, where comparer choices
 * are accepted but change nothing. A small factory turns an instance into an invocator by
 * selecting an action and passing it to a constructor delegate.
 */
using System;
using System.Diagnostics;
using quatelor.Framework.Enums;
using quatelor.Framework.Fluent;
using quatelor.Framework.MemberTemplates;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components;

#pragma warning disable S2326, S4487

/// <inheritdoc />
public sealed partial class CoreDispatcherSignalFactory : ICoreDispatcherSignalFactory, ICoreDispatcherSignalFactoryInitiator
{
	//==========
	#region Named

	private sealed partial class DispatcherSelector<TInstance> : ICoreDispatcherSignalFactoryDispatcherSelector<TInstance>
		where TInstance : class
	{
		/// <summary>
		/// Dispatcher chosen per instance, priority fixed for all instances; only the selector is
		/// null-checked because the priority is a plain value.
		/// </summary>
		public ICoreDispatcherSignalFactoryActionSelector<TInstance> On<TPriority>(
			Func<TInstance, ICoreEnqueueOne<TPriority, ICoreTask>> dispatcherSelector,
			TPriority priority)
		{
			if (dispatcherSelector is null)
			{
				throw new ArgumentNullException(nameof(dispatcherSelector));
			}

			return On(
					new DispatcherRelayFactory3<TInstance, TPriority>(dispatcherSelector, priority));
		}

		/// <summary>
		/// Dispatcher fixed, priority chosen per instance; the dispatcher parameter is nullable in
		/// the signature, but null is still rejected below.
		/// </summary>
		public ICoreDispatcherSignalFactoryActionSelector<TInstance> On<TPriority>(
			ICoreEnqueueOne<TPriority, ICoreTask>? dispatcher,
			Func<TInstance, TPriority> prioritySelector)
		{
			if (dispatcher is null)
			{
				throw new ArgumentNullException(nameof(dispatcher));
			}

			if (prioritySelector is null)
			{
				throw new ArgumentNullException(nameof(prioritySelector));
			}

			return On(
					new DispatcherRelayFactory4<TInstance, TPriority>(dispatcher, prioritySelector));
		}

		/// <summary>
		/// Both dispatcher and priority are chosen per instance, so both selectors are required.
		/// </summary>
		public ICoreDispatcherSignalFactoryActionSelector<TInstance> On<TPriority>(
			Func<TInstance, ICoreEnqueueOne<TPriority, ICoreTask>> dispatcherSelector,
			Func<TInstance, TPriority> prioritySelector)
		{
			if (dispatcherSelector is null)
			{
				throw new ArgumentNullException(nameof(dispatcherSelector));
			}

			if (prioritySelector is null)
			{
				throw new ArgumentNullException(nameof(prioritySelector));
			}

			return On(
					new DispatcherRelayFactory5<TInstance, TPriority>(dispatcherSelector, prioritySelector));
		}
	}

	/// <summary>
	/// Holds the signal creation delegate and offers the two coalescing choices as lazily built
	/// successors.
	/// </summary>
	private sealed class NoCoalesceSelector<TDispatcherSignal> : ICoreDispatcherSignalFactoryNoCoalesceSelector<TDispatcherSignal>
		where TDispatcherSignal : class, ICoreDispatcherSignalBase
	{
		/// <summary>
		/// Takes the coalescing flag: true for a coalescing signal, false for one that does not
		/// coalesce.
		/// </summary>
		private readonly Func<bool, TDispatcherSignal> _createDispatcherSignal;
		/// <summary>
		/// Filled on first access to DoNotCoalesceSignals; later accesses return the same
		/// Successor.
		/// </summary>
		private ICoreDispatcherSignalFactorySuccessor<TDispatcherSignal>? _doNotCoalesceSignals;
		/// <summary>
		/// Filled on the first CoalesceSignals call; later calls return the same Successor.
		/// </summary>
		private ICoreDispatcherSignalFactorySuccessor<TDispatcherSignal>? _coalesceSignals;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public ICoreDispatcherSignalFactorySuccessor<TDispatcherSignal> DoNotCoalesceSignals => _doNotCoalesceSignals ??= new Successor<TDispatcherSignal>(CreateDoNotCoalesce);

		internal NoCoalesceSelector(Func<bool, TDispatcherSignal> createDispatcherSignal)
		{
			_createDispatcherSignal = createDispatcherSignal;
		}

		public ICoreDispatcherSignalFactorySuccessor<TDispatcherSignal> CoalesceSignals() => _coalesceSignals ??= new Successor<TDispatcherSignal>(CreateCoalesce);

		private TDispatcherSignal CreateDoNotCoalesce() => _createDispatcherSignal(false);

		private TDispatcherSignal CreateCoalesce() => _createDispatcherSignal(true);

		/// <summary>
		/// Exposes this selector through the ICoreDispatcherSignalBase-typed interfaces, which the
		/// TDispatcherSignal constraint allows.
		/// </summary>
		internal ICoreDispatcherSignalFactoryCoalesceSelector<ICoreDispatcherSignalBase, ICoreDispatcherSignalFactoryComparerSelector<ICoreDispatcherSignalBase>>
			Wrap()
		{
			return new NoCoalesceSelectorWrapper<TDispatcherSignal>(this);
		}
	}

	/// <summary>
	/// Same lazy pair of successors as the single-parameter version, but without the
	/// ICoreDispatcherSignalBase constraint and therefore without Wrap.
	/// </summary>
	private sealed class NoCoalesceSelector<TInstance, TDispatcherSignal> : ICoreDispatcherSignalFactoryNoCoalesceSelector<TDispatcherSignal>
		where TInstance : class
		where TDispatcherSignal : class
	{
		private readonly Func<bool, TDispatcherSignal> _createDispatcherSignal;
		private ICoreDispatcherSignalFactorySuccessor<TDispatcherSignal>? _doNotCoalesceSignals;
		private ICoreDispatcherSignalFactorySuccessor<TDispatcherSignal>? _coalesceSignals;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public ICoreDispatcherSignalFactorySuccessor<TDispatcherSignal> DoNotCoalesceSignals => _doNotCoalesceSignals ??= new Successor<TDispatcherSignal>(CreateDoNotCoalesce);

		internal NoCoalesceSelector(Func<bool, TDispatcherSignal> createDispatcherSignal)
		{
			_createDispatcherSignal = createDispatcherSignal;
		}

		public ICoreDispatcherSignalFactorySuccessor<TDispatcherSignal> CoalesceSignals() => _coalesceSignals ??= new Successor<TDispatcherSignal>(CreateCoalesce);

		private TDispatcherSignal CreateDoNotCoalesce() => _createDispatcherSignal(false);

		private TDispatcherSignal CreateCoalesce() => _createDispatcherSignal(true);
	}

	/// <summary>
	/// One object plays coalesce selector, comparer selector and successor, so every fluent step
	/// after CoalesceSignals returns this same wrapper.
	/// </summary>
	private sealed class NoCoalesceSelectorWrapper<TDispatcherSignal>
		: ICoreDispatcherSignalFactoryCoalesceSelector<ICoreDispatcherSignalBase, ICoreDispatcherSignalFactoryComparerSelector<ICoreDispatcherSignalBase>>,
		ICoreDispatcherSignalFactoryComparerSelector<ICoreDispatcherSignalBase>,
		ICoreDispatcherSignalFactorySuccessor<ICoreDispatcherSignalBase>
		where TDispatcherSignal : class, ICoreDispatcherSignalBase
	{
		private readonly NoCoalesceSelector<TDispatcherSignal> _baseSelector;

		/// <summary>
		/// Hands back the base selector's cached non-coalescing successor as a base-typed
		/// successor.
		/// </summary>
		public ICoreDispatcherSignalFactorySuccessor<ICoreDispatcherSignalBase> DoNotCoalesceSignals => _baseSelector.DoNotCoalesceSignals;

		internal NoCoalesceSelectorWrapper(NoCoalesceSelector<TDispatcherSignal> baseSelector)
		{
			_baseSelector = baseSelector;
		}

		/// <summary>
		/// The coalesce mode is ignored; returning this lets the chain continue with comparer
		/// choices and then Create on the same object.
		/// </summary>
		public ICoreDispatcherSignalFactoryComparerSelector<ICoreDispatcherSignalBase> CoalesceSignals(eCoreDispatcherCoalesceMode coalesceMode) => this;

		/// <summary>
		/// Always creates through the base selector's coalescing successor, so the result comes
		/// from the creation delegate called with true.
		/// </summary>
		ICoreDispatcherSignalBase ICoreDispatcherSignalFactorySuccessor<ICoreDispatcherSignalBase>.Create() => _baseSelector.CoalesceSignals().Create()!;

		/// <summary>
		/// Only checks the argument; the comparer is never stored or used.
		/// </summary>
		ICoreDispatcherSignalFactoryComparerSelector<ICoreDispatcherSignalBase> ICoreDispatcherSignalFactoryComparerSelectorBase<ICoreDispatcherSignalFactoryComparerSelector<ICoreDispatcherSignalBase>>.UseCustomEqualityComparer(
			Func<Type, object?> getCustomEqualityComparer)
		{
			if (getCustomEqualityComparer is null)
			{
				throw new ArgumentNullException(nameof(getCustomEqualityComparer));
			}

			// Has no effect for non-coalescing factory.
			return this;
		}

		/// <summary>
		/// Same as the Type-keyed overload: validates and returns this.
		/// </summary>
		ICoreDispatcherSignalFactoryComparerSelector<ICoreDispatcherSignalBase> ICoreDispatcherSignalFactoryComparerSelectorBase<ICoreDispatcherSignalFactoryComparerSelector<ICoreDispatcherSignalBase>>.UseCustomEqualityComparer(
			Func<int, object?> getCustomEqualityComparer)
		{
			if (getCustomEqualityComparer is null)
			{
				throw new ArgumentNullException(nameof(getCustomEqualityComparer));
			}

			// Has no effect for non-coalescing factory.
			return this;
		}
	}

	/// <summary>
	/// Defers creation: each Create runs the stored delegate again, and nothing is cached here.
	/// </summary>
	private sealed class Successor<TDispatcherSignal> : ICoreDispatcherSignalFactorySuccessor<TDispatcherSignal>
	{
		private readonly Func<TDispatcherSignal> _create;

		internal Successor(Func<TDispatcherSignal> create)
		{
			_create = create;
		}

		public TDispatcherSignal Create() => _create();
	}

	#endregion Named

	//==========
	#region Internals

	private sealed class InvocatorFactory<TInstance, TAction, TInvocator>
		where TInstance : class
		where TAction : Delegate
		where TInvocator : class
	{
		/// <summary>
		/// Picks the action delegate out of an instance.
		/// </summary>
		private readonly Func<TInstance, TAction> _actionSelector;
		private readonly Func<TAction, TInvocator> _createInvocator;

		internal InvocatorFactory(
			Func<TInstance, TAction> actionSelector,
			Func<TAction, TInvocator> createInvocator)
		{
			_actionSelector = actionSelector;
			_createInvocator = createInvocator;
		}

		/// <summary>
		/// Two steps in order: the instance gives the action, then the action gives the invocator.
		/// </summary>
		internal TInvocator CreateInvocator(TInstance instance) => _createInvocator(_actionSelector(instance));
	}

	#endregion Internals
}

#pragma warning restore S2326, S4487
