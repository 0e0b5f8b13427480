/*
 * Defines the chain of invocators that call an event target method a given number of times. The
 * untyped root exposes target and event args types and object-typed Invoke and InvokeAsync; the
 * generic layer fixes TypeOfEventArgs to typeof(TEventArgs) and adds typed overloads. The sealed
 * class runs a ValueTask-returning instance callback count times in sequence, blocking in the
 * synchronous path and awaiting in the asynchronous one.
 */
using System;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using quatelor.Framework.Delegates;
using quatelor.Framework.MemberTemplates;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components
{
	internal abstract class CoreEventMethodInvocator : ICoreEventInvocator, ICoreEventInvocatorInvokeMethodProperty, ICoreEventInvocatorInvokeMethod
	{
		// IMPLEMENTATION

		/// <inheritdoc/>
		public abstract Type TypeOfTarget { get; }

		/// <inheritdoc/>
		public abstract Type TypeOfEventArgs { get; }

		/// <inheritdoc/>
		ICoreEventInvocatorInvokeMethod ICoreEventInvocatorInvokeMethodProperty.Method => this;

		/// <inheritdoc/>
		public abstract MethodInfo GetBaseMethod();

		/// <inheritdoc/>
		public abstract void Invoke(object target, object sender, object e, int count);

		/// <inheritdoc/>
		public abstract ValueTask InvokeAsync(object target, object sender, object e, int count, CancellationToken cancellationToken);
	}

	internal abstract class CoreEventMethodInvocator<TEventArgs> : CoreEventMethodInvocator, ICoreEventInvocatorEventSpecific<TEventArgs>, ICoreEventInvocatorInvokeMethodPropertyEventSpecific<TEventArgs>, ICoreEventInvocatorEventSpecificInvokeMethod<TEventArgs>
	{
		// IMPLEMENTATION

		/// <inheritdoc/>
		public sealed override Type TypeOfEventArgs => typeof(TEventArgs);

		/// <inheritdoc/>
		ICoreEventInvocatorEventSpecificInvokeMethod<TEventArgs> ICoreEventInvocatorInvokeMethodPropertyEventSpecific<TEventArgs>.Method => this;

		internal abstract void InvokeTargetMethod(object target, object sender, TEventArgs e, int count);

		internal abstract ValueTask InvokeTargetMethodAsync(object target, object sender, TEventArgs e, int count, CancellationToken cancellationToken);

		/// <inheritdoc/>
		public abstract void Invoke(object target, object sender, TEventArgs e, int count);

		/// <inheritdoc/>
		public abstract ValueTask InvokeAsync(object target, object sender, TEventArgs e, int count, CancellationToken cancellationToken);
	}

	internal sealed class CoreInstanceAsyncEventMethodInvocator<TTarget, TEventArgs> : CoreInstanceEventMethodInvocator<TTarget, TEventArgs, procInstanceAsyncEventCallback<TTarget, TEventArgs>>
		where TTarget : class
	{
		// IMPLEMENTATION

		internal CoreInstanceAsyncEventMethodInvocator(ICoreEventHandlerInterruptRegistry eventHandlerInterruptRegistry, procInstanceAsyncEventCallback<TTarget, TEventArgs> targetMethodCallback)
			: base(eventHandlerInterruptRegistry, targetMethodCallback)
		{
		}

		// HELPER

		protected override void Invoke(procInstanceAsyncEventCallback<TTarget, TEventArgs> targetMethodCallback, TTarget target, object sender, TEventArgs e, int count)
		{
			// count is the number of calls: 0 calls nothing, 3 runs the callback three times, each
			// finishing before the next starts; this path passes no token, so the calls cannot be
			// cancelled.
			for (int i = 0; i < count; i++)
			{
				ValueTask task = targetMethodCallback.Invoke(target, sender, e, CancellationToken.None);
				// A ValueTask that already completed successfully needs no waiting and no Task; a
				// pending, faulted or cancelled one is turned into a Task and blocked on, so a
				// fault surfaces as an AggregateException from Wait.
				if (!task.IsCompletedSuccessfully)
				{
					task.AsTask().Wait();
				}
			}
		}

		protected override async ValueTask InvokeAsync(procInstanceAsyncEventCallback<TTarget, TEventArgs> targetMethodCallback, TTarget target, object sender, TEventArgs e, int count, CancellationToken cancellationToken)
		{
			for (int i = 0; i < count; i++)
			{
				// Each call gets the same token and is awaited before the next; the loop does not
				// check the token between calls, and ConfigureAwait(false) keeps continuations off
				// any captured context.
				await targetMethodCallback.Invoke(target, sender, e, cancellationToken).ConfigureAwait(false);
			}
		}
	}
}
