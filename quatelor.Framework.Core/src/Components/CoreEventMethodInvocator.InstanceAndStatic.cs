using System.Reflection;
// ReSharper disable StaticMemberInGenericType

namespace quatelor.Framework.Components
{
	using System;
	using System.Collections.Concurrent;
	using System.Diagnostics.CodeAnalysis;
	using System.Threading;
	using System.Threading.Tasks;

	using quatelor.Framework.Delegates;
	using quatelor.Framework.Exceptions;
	using quatelor.Framework.Helpers;
	using quatelor.Framework.MemberTemplates;
	using quatelor.Framework.Models;

	/// <summary>
	///     <para>
	///         Contains a core event method invocator that is suited for invoking an instance method.
	///     </para>
	/// </summary>
	/// <typeparam name="TTarget"> The type of the declaring member of the method the invocator is supposed to call. </typeparam>
	/// <typeparam name="TEventArgs"> The type of <b>EventArgs</b> the invocator is suited for. </typeparam>
	/// <typeparam name="TDelegate"> The type of the delegate the invocator is supposed to wrap. </typeparam>
	internal abstract class CoreInstanceEventMethodInvocator<TTarget, TEventArgs, TDelegate> : CoreEventMethodInvocator<
		                                                                                           TEventArgs
	                                                                                           >,
	                                                                                           ICoreEventInvocator<
		                                                                                           TTarget, TEventArgs
	                                                                                           >
		where TTarget : class
		where TDelegate : Delegate
	{
		/// <summary>
		///     <para>
		///         Contains the interrupt invocator that is triggered before calling the method the
		///         <see cref="CoreEventMethodInvocator" />.
		///     </para>
		/// </summary>
		private readonly ICoreEventHandlerInterruptInvocator<TTarget, TEventArgs> _interruptInvocator;

		/// <summary>
		///     <para>
		///         Contains the delegate that wraps the method the <see cref="CoreEventMethodInvocator" /> calls.
		///     </para>
		/// </summary>
		private readonly TDelegate _targetMethodCallback;

		/// <summary>
		///     <para>
		///         Gets the method that calls the <see cref="CoreEventMethodInvocator.Method" /> based on the proposed
		///         <paramref name="target" />.
		///     </para>
		/// </summary>
		ICoreEventInvocatorInvokeMethod<TTarget, TEventArgs> ICoreEventInvocatorInvokeMethodProperty<
			TTarget, TEventArgs>.Method => this;

		/// <summary>
		///     <para>
		///         Gets the method that calls the <see cref="CoreEventMethodInvocator.Method" /> based on the proposed
		///         <paramref name="target" />.
		///     </para>
		/// </summary>
		ICoreEventInvocatorTargetSpecificInvokeMethod<TTarget>
			ICoreEventInvocatorInvokeMethodPropertyTargetSpecific<TTarget>.Method => this;

		/// <summary>
		///     <para>
		///         Gets the type of the declaring member of the method the <see cref="CoreEventMethodInvocator" /> is supposed to
		///         call.
		///     </para>
		/// </summary>
		public sealed override Type TypeOfTarget => typeof(TTarget);

		/// <summary>
		///     <para>
		///         Initializes a new <see cref="CoreEventMethodInvocator" />.
		///     </para>
		/// </summary>
		/// <param name="eventHandlerInterruptRegistry">
		///     <para>
		///         The <see cref="ICoreEventHandlerInterruptRegistry" /> used for invoking interrupt events before calling the
		///         method
		///         the <see cref="CoreEventMethodInvocator" />.
		///     </para>
		/// </param>
		/// <param name="targetMethodCallback">
		///     <para>
		///         The callback that wraps the method the <see cref="CoreEventMethodInvocator" /> calls.
		///     </para>
		/// </param>
		protected CoreInstanceEventMethodInvocator(
			ICoreEventHandlerInterruptRegistry eventHandlerInterruptRegistry,
			TDelegate targetMethodCallback
		)
		{
			_targetMethodCallback = targetMethodCallback;

			_interruptInvocator = eventHandlerInterruptRegistry.GetInvocator<TTarget, TEventArgs>()
			                                                   .SkipDisposeOnFinalize();
		}

		/// <summary>
		///     <para>
		///         Gets the method the <see cref="CoreEventMethodInvocator" /> is supposed to call.
		///     </para>
		/// </summary>
		public sealed override MethodInfo GetBaseMethod() => _targetMethodCallback.Method;

		/// <summary>
		///     <para>
		///         Performs invoking the target method.
		///     </para>
		/// </summary>
		/// <param name="target">
		///     <para>
		///         The instance calling the method.
		///     </para>
		/// </param>
		/// <param name="sender">
		///     <para>
		///         The sender passed to the method.
		///     </para>
		///     <para>
		///         Should equal to <b>null</b> or <paramref name="target" /> for static calls.
		///     </para>
		/// </param>
		/// <param name="e">
		///     <para>
		///         The event arguments.
		///     </para>
		/// </param>
		/// <param name="count">
		///     <para>
		///         The number of times the method needs to be invoked with the provided arguments.
		///     </para>
		/// </param>
		internal sealed override void InvokeTargetMethod(object? target, object? sender, TEventArgs e, int count)
		{
			// The target is cast to TTarget after this check, so an object of another type throws
			// InvalidCastException.
			if (target is null)
			{
				throw new ArgumentNullException(nameof(target));
			}
			
			// The interrupt hook runs once per request, not once per repetition, and receives the
			// full count. When it returns true, all count calls are skipped.
			if (_interruptInvocator.InvokeInterrupt(this, (TTarget)target, sender, e, count) is false)
			{
				// This call bypasses the interrupt check above it. The public Invoke overloads
				// call the handler directly, without any interrupt.
				Invoke(_targetMethodCallback, (TTarget)target, sender, e, count);
			}
		}

		/// <summary>
		///     <para>
		///         Performs asynchronously invoking the target method.
		///     </para>
		/// </summary>
		/// <param name="target">
		///     <para>
		///         The instance calling the method.
		///     </para>
		/// </param>
		/// <param name="sender">
		///     <para>
		///         The sender passed to the method.
		///     </para>
		///     <para>
		///         Should equal to <b>null</b> or <paramref name="target" /> for static calls.
		///     </para>
		/// </param>
		/// <param name="e">
		///     <para>
		///         The event arguments.
		///     </para>
		/// </param>
		/// <param name="count">
		///     <para>
		///         The number of times the method needs to be invoked with the provided arguments.
		///     </para>
		/// </param>
		/// <param name="cancellationToken">
		///     <para>
		///         The cancellation token for the async task.
		///     </para>
		/// </param>
		internal sealed override ValueTask InvokeTargetMethodAsync(
			object? target,
			object? sender,
			TEventArgs e,
			int count,
			CancellationToken cancellationToken
		)
		{
			if (target is null)
			{
				throw new ArgumentNullException(nameof(target));
			}
			
			// The interrupt hook runs once for the whole request. Only a false result lets the
			// handler run count times.
			if (_interruptInvocator.InvokeInterrupt(this, (TTarget)target, sender, e, count) is false)
			{
				return InvokeAsync(_targetMethodCallback, (TTarget)target, sender, e, count, cancellationToken);
			}

			// Even when an interrupt skipped the call, a token that is already cancelled is still
			// reported as a cancelled ValueTask.
			if (cancellationToken.IsCancellationRequested)
			{
				return new ValueTask(Task.FromCanceled(cancellationToken));
			}

			return ValueTask.CompletedTask;
		}

		/// <summary>
		///     <para>
		///         Performs invoking the target method.
		///     </para>
		/// </summary>
		/// <param name="target">
		///     <para>
		///         The instance calling the method.
		///     </para>
		/// </param>
		/// <param name="sender">
		///     <para>
		///         The sender passed to the method.
		///     </para>
		///     <para>
		///         Should equal to <b>null</b> or <paramref name="target" /> for static calls.
		///     </para>
		/// </param>
		/// <param name="e">
		///     <para>
		///         The event arguments.
		///     </para>
		/// </param>
		/// <param name="count">
		///     <para>
		///         The number of times the method needs to be invoked with the provided arguments.
		///     </para>
		/// </param>
		public sealed override void Invoke(object? target, object? sender, object? e, int count)
		{
			if (target is null)
			{
				throw new ArgumentNullException(nameof(target));
			}
			
			// The event args are cast from object. A value of another type throws
			// InvalidCastException, and null passes through for reference types.
			Invoke(_targetMethodCallback, (TTarget)target, sender, (TEventArgs)e!, count);
		}

		/// <summary>
		///     <para>
		///         Performs invoking the target method.
		///     </para>
		/// </summary>
		/// <param name="target">
		///     <para>
		///         The instance calling the method.
		///     </para>
		/// </param>
		/// <param name="sender">
		///     <para>
		///         The sender passed to the method.
		///     </para>
		///     <para>
		///         Should equal to <b>null</b> or <paramref name="target" /> for static calls.
		///     </para>
		/// </param>
		/// <param name="e">
		///     <para>
		///         The event arguments.
		///     </para>
		/// </param>
		/// <param name="count">
		///     <para>
		///         The number of times the method needs to be invoked with the provided arguments.
		///     </para>
		/// </param>
		public sealed override void Invoke(object? target, object? sender, TEventArgs e, int count)
		{
			if (target is null)
			{
				throw new ArgumentNullException(nameof(target));
			}
			
			// The public overloads go straight to the handler. Interrupt hooks run only through
			// InvokeTargetMethod and InvokeTargetMethodAsync.
			Invoke(_targetMethodCallback, (TTarget)target, sender, e, count);
		}

		/// <summary>
		///     <para>
		///         Performs invoking the target method.
		///     </para>
		/// </summary>
		/// <param name="target">
		///     <para>
		///         The instance calling the method.
		///     </para>
		/// </param>
		/// <param name="sender">
		///     <para>
		///         The sender passed to the method.
		///     </para>
		///     <para>
		///         Should equal to <b>null</b> or <paramref name="target" /> for static calls.
		///     </para>
		/// </param>
		/// <param name="e">
		///     <para>
		///         The event arguments.
		///     </para>
		/// </param>
		/// <param name="count">
		///     <para>
		///         The number of times the method needs to be invoked with the provided arguments.
		///     </para>
		/// </param>
		public void Invoke(TTarget target, object? sender, object? e, int count)
		{
			if (target is null)
			{
				throw new ArgumentNullException(nameof(target));
			}

			// The event args are cast from object. A value of another type throws
			// InvalidCastException.
			Invoke(_targetMethodCallback, target, sender, (TEventArgs)e!, count);
		}

		/// <summary>
		///     <para>
		///         Performs invoking the target method.
		///     </para>
		/// </summary>
		/// <param name="target">
		///     <para>
		///         The instance calling the method.
		///     </para>
		/// </param>
		/// <param name="sender">
		///     <para>
		///         The sender passed to the method.
		///     </para>
		/// </param>
		/// <param name="e">
		///     <para>
		///         The event arguments.
		///     </para>
		/// </param>
		/// <param name="count">
		///     <para>
		///         The number of times the method needs to be invoked with the provided arguments.
		///     </para>
		/// </param>
		public void Invoke(
			TTarget target,
			object? sender,
			TEventArgs e,
			int count
		)
		{
			if (target is null)
			{
				throw new ArgumentNullException(nameof(target));
			}

			Invoke(_targetMethodCallback, target, sender, e, count);
		}

		/// <summary>
		///     <para>
		///         Performs asynchronously invoking the target method.
		///     </para>
		/// </summary>
		/// <param name="target">
		///     <para>
		///         The instance calling the method.
		///     </para>
		/// </param>
		/// <param name="sender">
		///     <para>
		///         The sender passed to the method.
		///     </para>
		///     <para>
		///         Should equal to <b>null</b> or <paramref name="target" /> for static calls.
		///     </para>
		/// </param>
		/// <param name="e">
		///     <para>
		///         The event arguments.
		///     </para>
		/// </param>
		/// <param name="count">
		///     <para>
		///         The number of times the method needs to be invoked with the provided arguments.
		///     </para>
		/// </param>
		/// <param name="cancellationToken">
		///     <para>
		///         The cancellation token for the async task.
		///     </para>
		/// </param>
		public sealed override ValueTask InvokeAsync(
			object? target,
			object? sender,
			object? e,
			int count,
			CancellationToken cancellationToken
		)
		{
			if (target is null)
			{
				throw new ArgumentNullException(nameof(target));
			}
			
			// The event args are cast from object before the asynchronous call starts, so a type
			// mismatch is thrown synchronously.
			return InvokeAsync(_targetMethodCallback, (TTarget)target, sender, (TEventArgs)e!, count, cancellationToken);
		}

		/// <summary>
		///     <para>
		///         Performs asynchronously invoking the target method.
		///     </para>
		/// </summary>
		/// <param name="target">
		///     <para>
		///         The instance calling the method.
		///     </para>
		/// </param>
		/// <param name="sender">
		///     <para>
		///         The sender passed to the method.
		///     </para>
		///     <para>
		///         Should equal to <b>null</b> or <paramref name="target" /> for static calls.
		///     </para>
		/// </param>
		/// <param name="e">
		///     <para>
		///         The event arguments.
		///     </para>
		/// </param>
		/// <param name="count">
		///     <para>
		///         The number of times the method needs to be invoked with the provided arguments.
		///     </para>
		/// </param>
		/// <param name="cancellationToken">
		///     <para>
		///         The cancellation token for the async task.
		///     </para>
		/// </param>
		public sealed override ValueTask InvokeAsync(
			object? target,
			object? sender,
			TEventArgs e,
			int count,
			CancellationToken cancellationToken
		)
		{
			if (target is null)
			{
				throw new ArgumentNullException(nameof(target));
			}

			return InvokeAsync(_targetMethodCallback, (TTarget)target, sender, e, count, cancellationToken);
		}

		/// <summary>
		///     <para>
		///         Performs asynchronously invoking the target method.
		///     </para>
		/// </summary>
		/// <param name="target">
		///     <para>
		///         The instance calling the method.
		///     </para>
		/// </param>
		/// <param name="sender">
		///     <para>
		///         The sender passed to the method.
		///     </para>
		/// </param>
		/// <param name="e">
		///     <para>
		///         The event arguments.
		///     </para>
		/// </param>
		/// <param name="count">
		///     <para>
		///         The number of times the method needs to be invoked with the provided arguments.
		///     </para>
		/// </param>
		/// <param name="cancellationToken">
		///     <para>
		///         The cancellation token for the async task.
		///     </para>
		/// </param>
		public ValueTask InvokeAsync(
			TTarget target,
			object? sender,
			object? e,
			int count,
			CancellationToken cancellationToken
		)
		{
			if (target is null)
			{
				throw new ArgumentNullException(nameof(target));
			}
			
			// The event args are cast from object before the asynchronous call starts, so a type
			// mismatch is thrown synchronously.
			return InvokeAsync(_targetMethodCallback, target, sender, (TEventArgs)e!, count, cancellationToken);
		}

		/// <summary>
		///     <para>
		///         Performs asynchronously invoking the target method.
		///     </para>
		/// </summary>
		/// <param name="target">
		///     <para>
		///         The instance calling the method.
		///     </para>
		/// </param>
		/// <param name="sender">
		///     <para>
		///         The sender passed to the method.
		///     </para>
		/// </param>
		/// <param name="e">
		///     <para>
		///         The event arguments.
		///     </para>
		/// </param>
		/// <param name="count">
		///     <para>
		///         The number of times the method needs to be invoked with the provided arguments.
		///     </para>
		/// </param>
		/// <param name="cancellationToken">
		///     <para>
		///         The cancellation token for the async task.
		///     </para>
		/// </param>
		public ValueTask InvokeAsync(
			TTarget target,
			object? sender,
			TEventArgs e,
			int count,
			CancellationToken cancellationToken
		)
		{
			if (target is null)
			{
				throw new ArgumentNullException(nameof(target));
			}
			
			return InvokeAsync(_targetMethodCallback, target, sender, e, count, cancellationToken);
		}

		/// <summary>
		///     <para>
		///         Performs calling the method wrapped by <paramref name="targetMethodCallback" /> for the provided target.
		///     </para>
		/// </summary>
		/// <param name="targetMethodCallback">
		///     <para>
		///         The delegate wrapping the method the <see cref="CoreEventMethodInvocator" /> is supposed to call.
		///     </para>
		/// </param>
		/// <param name="target">
		///     <para>
		///         The instance calling the method.
		///     </para>
		/// </param>
		/// <param name="sender">
		///     <para>
		///         The sender passed to the method.
		///     </para>
		///     <para>
		///         Should equal to <b>null</b> or <paramref name="target" /> for static calls.
		///     </para>
		/// </param>
		/// <param name="e">
		///     <para>
		///         The event arguments.
		///     </para>
		/// </param>
		/// <param name="count">
		///     <para>
		///         The number of times the method needs to be invoked with the provided arguments.
		///     </para>
		/// </param>
		protected abstract void Invoke(
			TDelegate targetMethodCallback,
			TTarget target,
			object? sender,
			TEventArgs e,
			int count
		);

		/// <summary>
		///     <para>
		///         Performs asynchronously calling the method wrapped by <paramref name="targetMethodCallback" /> for the provided
		///         target.
		///     </para>
		/// </summary>
		/// <param name="targetMethodCallback">
		///     <para>
		///         The delegate wrapping the method the <see cref="CoreEventMethodInvocator" /> is supposed to call.
		///     </para>
		/// </param>
		/// <param name="target">
		///     <para>
		///         The instance calling the method.
		///     </para>
		/// </param>
		/// <param name="sender">
		///     <para>
		///         The sender passed to the method.
		///     </para>
		///     <para>
		///         Should equal to <b>null</b> or <paramref name="target" /> for static calls.
		///     </para>
		/// </param>
		/// <param name="e">
		///     <para>
		///         The event arguments.
		///     </para>
		/// </param>
		/// <param name="count">
		///     <para>
		///         The number of times the method needs to be invoked with the provided arguments.
		///     </para>
		/// </param>
		/// <param name="cancellationToken">
		///     <para>
		///         The cancellation token for the async task.
		///     </para>
		/// </param>
		protected abstract ValueTask InvokeAsync(
			TDelegate targetMethodCallback,
			TTarget target,
			object? sender,
			TEventArgs e,
			int count,
			CancellationToken cancellationToken
		);
	}

	/// <summary>
	///     <para>
	///         Contains a core event method invocator that is suited for invoking an instance method.
	///     </para>
	/// </summary>
	/// <typeparam name="TTarget"> The type of the declaring member of the method the invocator is supposed to call. </typeparam>
	/// <typeparam name="TEventArgs"> The type of <b>EventArgs</b> the invocator is suited for. </typeparam>
	internal sealed class CoreInstanceSyncEventMethodInvocator<TTarget, TEventArgs> : CoreInstanceEventMethodInvocator<
		                                                                                 TTarget, TEventArgs,
		                                                                                 procInstanceSyncEventCallback<
			                                                                                 TTarget, TEventArgs
		                                                                                 >
	                                                                                 >
		where TTarget : class
	{
		/// <summary>
		///     <para>
		///         Initializes a new <see cref="CoreInstanceSyncEventMethodInvocator{TTarget,TEventArgs}" />.
		///     </para>
		/// </summary>
		/// <param name="eventHandlerInterruptRegistry">
		///     <para>
		///         The <see cref="ICoreEventHandlerInterruptRegistry" /> used for invoking interrupt events before calling the
		///         method
		///         the <see cref="CoreEventMethodInvocator" />.
		///     </para>
		/// </param>
		/// <param name="targetMethodCallback">
		///     <para>
		///         The callback that wraps the method the <see cref="CoreEventMethodInvocator" /> calls.
		///     </para>
		/// </param>
		internal CoreInstanceSyncEventMethodInvocator(
			ICoreEventHandlerInterruptRegistry eventHandlerInterruptRegistry,
			procInstanceSyncEventCallback<TTarget, TEventArgs> targetMethodCallback
		)
			: base(eventHandlerInterruptRegistry, targetMethodCallback)
		{
		}

		/// <summary>
		///     <para>
		///         Performs calling the method wrapped by
		///         <see
		///             cref="CoreInstanceEventMethodInvocator{TTarget,TEventArgs,procInstanceSyncEventCallback{TTarget,TEventArgs}}.Invoke(procInstanceSyncEventCallback{TTarget,TEventArgs},TTarget,System.Nullable{object},TEventArgs,int)" />
		///         for the provided <paramref name="target" />.
		///     </para>
		/// </summary>
		/// <param name="targetMethodCallback">
		///     <para>
		///         The delegate wrapping the method the <see cref="CoreEventMethodInvocator" /> is supposed to call.
		///     </para>
		/// </param>
		/// <param name="target">
		///     <para>
		///         The instance calling the method.
		///     </para>
		/// </param>
		/// <param name="sender">
		///     <para>
		///         The sender passed to the method.
		///     </para>
		///     <para>
		///         Should equal to <b>null</b> or <paramref name="target" /> for static calls.
		///     </para>
		/// </param>
		/// <param name="e">
		///     <para>
		///         The event arguments.
		///     </para>
		/// </param>
		/// <param name="count">
		///     <para>
		///         The number of times the method needs to be invoked with the provided arguments.
		///     </para>
		/// </param>
		protected override void Invoke(
			procInstanceSyncEventCallback<TTarget, TEventArgs> targetMethodCallback,
			TTarget target,
			object? sender,
			TEventArgs e,
			int count
		)
		{
			// The calls run back to back. An exception from one call stops the remaining
			// repetitions.
			for (var i = 0; i < count; i++)
			{
				// The delegate is open over the target, so the target is passed as its first
				// argument. A count of zero or less calls nothing.
				targetMethodCallback.Invoke(target, sender, e);
			}
		}

		/// <summary>
		///     <para>
		///         Performs asynchronously calling the method wrapped by
		///         <see
		///             cref="CoreInstanceEventMethodInvocator{TTarget,TEventArgs,procInstanceSyncEventCallback{TTarget,TEventArgs}}.Invoke(procInstanceSyncEventCallback{TTarget,TEventArgs},TTarget,System.Nullable{object},TEventArgs,int)" />
		///         for the provided <paramref name="target" />.
		///     </para>
		/// </summary>
		/// <param name="targetMethodCallback">
		///     <para>
		///         The delegate wrapping the method the <see cref="CoreEventMethodInvocator" /> is supposed to call.
		///     </para>
		/// </param>
		/// <param name="target">
		///     <para>
		///         The instance calling the method.
		///     </para>
		/// </param>
		/// <param name="sender">
		///     <para>
		///         The sender passed to the method.
		///     </para>
		///     <para>
		///         Should equal to <b>null</b> or <paramref name="target" /> for static calls.
		///     </para>
		/// </param>
		/// <param name="e">
		///     <para>
		///         The event arguments.
		///     </para>
		/// </param>
		/// <param name="count">
		///     <para>
		///         The number of times the method needs to be invoked with the provided arguments.
		///     </para>
		/// </param>
		/// <param name="cancellationToken">
		///     <para>
		///         The cancellation token for the async task.
		///     </para>
		/// </param>
		protected override ValueTask InvokeAsync(
			procInstanceSyncEventCallback<TTarget, TEventArgs> targetMethodCallback,
			TTarget target,
			object? sender,
			TEventArgs e,
			int count,
			CancellationToken cancellationToken
		)
		{
			for (var i = 0; i < count; i++)
			{
				// The token is checked before every call, so a cancellation stops the remaining
				// repetitions. Because the method is not async, the OperationCanceledException
				// reaches the caller directly instead of coming back in the returned ValueTask.
				cancellationToken.ThrowIfCancellationRequested();
				targetMethodCallback.Invoke(target, sender, e);
			}

			// This covers a token cancelled during the last handler call, and also a cancelled
			// token with a count of zero or less. In both cases the caller gets a cancelled
			// ValueTask rather than a completed one.
			if (cancellationToken.IsCancellationRequested)
			{
				return new ValueTask(Task.FromCanceled(cancellationToken));
			}

			return ValueTask.CompletedTask;
		}
	}

	/// <summary>
	///     <para>
	///         Contains a core event method invocator that is suited for invoking a static method.
	///     </para>
	/// </summary>
	/// <typeparam name="TEventArgs"> The type of <b>EventArgs</b> the invocator is suited for. </typeparam>
	/// <typeparam name="TDelegate"> The type of the delegate the invocator is supposed to wrap. </typeparam>
	internal abstract class CoreStaticEventMethodInvocator<TEventArgs, TDelegate> : CoreEventMethodInvocator<TEventArgs>
		where TDelegate : Delegate
	{
		/// <summary>
		///     <para>
		///         Contains a interrupt invocator that is triggered before calling the method the
		///         <see cref="CoreEventMethodInvocator" />.
		///     </para>
		/// </summary>
		private readonly ICoreEventHandlerInterruptInvocatorEventSpecific<TEventArgs> _interruptInvocator;

		/// <summary>
		///     <para>
		///         Contains the delegate that wraps the method the <see cref="CoreEventMethodInvocator" /> calls.
		///     </para>
		/// </summary>
		private readonly TDelegate _targetMethodCallback;

		/// <summary>
		///     <para>
		///         Gets the type of the declaring member of the method the <see cref="CoreEventMethodInvocator" /> is supposed to
		///         call.
		///     </para>
		/// </summary>
		public sealed override Type TypeOfTarget { get; }

		/// <summary>
		///     <para>
		///         Initializes a new <see cref="CoreStaticEventMethodInvocator{TEventArgs,TDelegate}" />.
		///     </para>
		/// </summary>
		/// <param name="eventHandlerInterruptRegistry">
		///     <para>
		///         The <see cref="ICoreEventHandlerInterruptRegistry" /> used for invoking interrupt events before calling the
		///         method
		///         the <see cref="CoreEventMethodInvocator" />.
		///     </para>
		/// </param>
		/// <param name="targetMethodCallback">
		///     <para>
		///         The callback that wraps the method the <see cref="CoreEventMethodInvocator" /> calls.
		///     </para>
		/// </param>
		/// <param name="typeOfTarget">
		///     <para>
		///         The type of the class the method, the <see cref="CoreEventMethodInvocator" /> is supposed to call, is declared
		///         in.
		///     </para>
		/// </param>
		protected CoreStaticEventMethodInvocator(
			ICoreEventHandlerInterruptRegistry eventHandlerInterruptRegistry,
			TDelegate targetMethodCallback,
			Type typeOfTarget
		)
		{
			// Every argument is checked before anything is stored, so a half-built invocator is
			// never created.
			if (eventHandlerInterruptRegistry is null)
			{
				throw new ArgumentNullException(nameof(eventHandlerInterruptRegistry));
			}

			if (targetMethodCallback is null)
			{
				throw new ArgumentNullException(nameof(targetMethodCallback));
			}

			if (typeOfTarget is null)
			{
				throw new ArgumentNullException(nameof(typeOfTarget));
			}

			_targetMethodCallback = targetMethodCallback;

			// The interrupt invocator for static handlers is looked up by the declaring type
			// passed in, because no target type parameter is available here.
			_interruptInvocator   = eventHandlerInterruptRegistry.EventSpecific.GetInvocator<TEventArgs>(typeOfTarget)
			                                                     .SkipDisposeOnFinalize();

			TypeOfTarget = typeOfTarget;
		}

		/// <summary>
		///     <para>
		///         Gets the method the <see cref="CoreEventMethodInvocator" /> is supposed to call.
		///     </para>
		/// </summary>
		public sealed override MethodInfo GetBaseMethod() => _targetMethodCallback.Method;

		/// <summary>
		///     <para>
		///         Performs invoking the target method.
		///     </para>
		/// </summary>
		/// <param name="target">
		///     <para>
		///         The instance calling the method.
		///     </para>
		/// </param>
		/// <param name="sender">
		///     <para>
		///         The sender passed to the method.
		///     </para>
		///     <para>
		///         Should equal to <b>null</b> or <paramref name="target" /> for static calls.
		///     </para>
		/// </param>
		/// <param name="e">
		///     <para>
		///         The event arguments.
		///     </para>
		/// </param>
		/// <param name="count">
		///     <para>
		///         The number of times the method needs to be invoked with the provided arguments.
		///     </para>
		/// </param>
		internal sealed override void InvokeTargetMethod(object? target, object? sender, TEventArgs e, int count)
		{
			// A static invocator accepts only a null target. Passing an instance is rejected
			// before the interrupt hook runs.
			if (target is not null)
			{
				throw new CoreInvalidOperationException(this, nameof(InvokeTargetMethod));
			}
			
			// Static handlers have no instance, so the interrupt hook always receives null as the
			// target.
			if (_interruptInvocator.InvokeInterrupt(this, null, sender, e, count) is false)
			{
				Invoke(_targetMethodCallback, sender, e, count);
			}
		}

		/// <summary>
		///     <para>
		///         Performs asynchronously invoking the target method.
		///     </para>
		/// </summary>
		/// <param name="target">
		///     <para>
		///         The instance calling the method.
		///     </para>
		/// </param>
		/// <param name="sender">
		///     <para>
		///         The sender passed to the method.
		///     </para>
		///     <para>
		///         Should equal to <b>null</b> or <paramref name="target" /> for static calls.
		///     </para>
		/// </param>
		/// <param name="e">
		///     <para>
		///         The event arguments.
		///     </para>
		/// </param>
		/// <param name="count">
		///     <para>
		///         The number of times the method needs to be invoked with the provided arguments.
		///     </para>
		/// </param>
		/// <param name="cancellationToken">
		///     <para>
		///         The cancellation token for the async task.
		///     </para>
		/// </param>
		internal sealed override ValueTask InvokeTargetMethodAsync(
			object? target,
			object? sender,
			TEventArgs e,
			int count,
			CancellationToken cancellationToken
		)
		{
			if (target is not null)
			{
				throw new CoreInvalidOperationException(this, nameof(InvokeTargetMethodAsync));
			}
			
			// Static handlers have no instance, so the interrupt receives null as the target. A
			// true result skips all count calls.
			if (_interruptInvocator.InvokeInterrupt(this, null, sender, e, count) is false)
			{
				return InvokeAsync(_targetMethodCallback, sender, e, count, cancellationToken);
			}

			// A skipped call still reports an already cancelled token as a cancelled ValueTask.
			if (cancellationToken.IsCancellationRequested)
			{
				return new ValueTask(Task.FromCanceled(cancellationToken));
			}

			return ValueTask.CompletedTask;
		}

		/// <summary>
		///     <para>
		///         Performs invoking the target method.
		///     </para>
		/// </summary>
		/// <param name="target">
		///     <para>
		///         The instance calling the method.
		///     </para>
		/// </param>
		/// <param name="sender">
		///     <para>
		///         The sender passed to the method.
		///     </para>
		///     <para>
		///         Should equal to <b>null</b> or <paramref name="target" /> for static calls.
		///     </para>
		/// </param>
		/// <param name="e">
		///     <para>
		///         The event arguments.
		///     </para>
		/// </param>
		/// <param name="count">
		///     <para>
		///         The number of times the method needs to be invoked with the provided arguments.
		///     </para>
		/// </param>
		public sealed override void Invoke(object? target, object? sender, object? e, int count)
		{
			if (target is not null)
			{
				throw new ArgumentNullException(nameof(target));
			}
			
			// The event args are cast from object. A value of another type throws
			// InvalidCastException.
			Invoke(_targetMethodCallback, sender, (TEventArgs)e!, count);
		}

		/// <summary>
		///     <para>
		///         Performs invoking the target method.
		///     </para>
		/// </summary>
		/// <param name="target">
		///     <para>
		///         The instance calling the method.
		///     </para>
		/// </param>
		/// <param name="sender">
		///     <para>
		///         The sender passed to the method.
		///     </para>
		///     <para>
		///         Should equal to <b>null</b> or <paramref name="target" /> for static calls.
		///     </para>
		/// </param>
		/// <param name="e">
		///     <para>
		///         The event arguments.
		///     </para>
		/// </param>
		/// <param name="count">
		///     <para>
		///         The number of times the method needs to be invoked with the provided arguments.
		///     </para>
		/// </param>
		public sealed override void Invoke(object? target, object? sender, TEventArgs e, int count)
		{
			if (target is not null)
			{
				throw new CoreInvalidOperationException(this, nameof(Invoke));
			}
			
			// The public overloads go straight to the handler. Interrupt hooks run only through
			// InvokeTargetMethod and InvokeTargetMethodAsync.
			Invoke(_targetMethodCallback, sender, e, count);
		}

		/// <summary>
		///     <para>
		///         Performs asynchronously invoking the target method.
		///     </para>
		/// </summary>
		/// <param name="target">
		///     <para>
		///         The instance calling the method.
		///     </para>
		/// </param>
		/// <param name="sender">
		///     <para>
		///         The sender passed to the method.
		///     </para>
		///     <para>
		///         Should equal to <b>null</b> or <paramref name="target" /> for static calls.
		///     </para>
		/// </param>
		/// <param name="e">
		///     <para>
		///         The event arguments.
		///     </para>
		/// </param>
		/// <param name="count">
		///     <para>
		///         The number of times the method needs to be invoked with the provided arguments.
		///     </para>
		/// </param>
		/// <param name="cancellationToken">
		///     <para>
		///         The cancellation token for the async task.
		///     </para>
		/// </param>
		public sealed override ValueTask InvokeAsync(
			object? target,
			object? sender,
			object? e,
			int count,
			CancellationToken cancellationToken
		)
		{
			if (target is not null)
			{
				throw new ArgumentNullException(nameof(target));
			}
			
			// The event args are cast before the asynchronous call starts, so a mismatch is thrown
			// synchronously.
			return InvokeAsync(_targetMethodCallback, sender, (TEventArgs)e!, count, cancellationToken);
		}

		/// <summary>
		///     <para>
		///         Performs asynchronously invoking the target method.
		///     </para>
		/// </summary>
		/// <param name="target">
		///     <para>
		///         The instance calling the method.
		///     </para>
		/// </param>
		/// <param name="sender">
		///     <para>
		///         The sender passed to the method.
		///     </para>
		///     <para>
		///         Should equal to <b>null</b> or <paramref name="target" /> for static calls.
		///     </para>
		/// </param>
		/// <param name="e">
		///     <para>
		///         The event arguments.
		///     </para>
		/// </param>
		/// <param name="count">
		///     <para>
		///         The number of times the method needs to be invoked with the provided arguments.
		///     </para>
		/// </param>
		/// <param name="cancellationToken">
		///     <para>
		///         The cancellation token for the async task.
		///     </para>
		/// </param>
		public sealed override ValueTask InvokeAsync(
			object? target,
			object? sender,
			TEventArgs e,
			int count,
			CancellationToken cancellationToken
		)
		{
			if (target is not null)
			{
				throw new CoreInvalidOperationException(this, nameof(InvokeAsync));
			}

			return InvokeAsync(_targetMethodCallback, sender, e, count, cancellationToken);
		}

		/// <summary>
		///     <para>
		///         Performs calling the method wrapped by <paramref name="targetMethodCallback" />.
		///     </para>
		/// </summary>
		/// <param name="targetMethodCallback">
		///     <para>
		///         The delegate wrapping the method the <see cref="CoreEventMethodInvocator" /> is supposed to call.
		///     </para>
		/// </param>
		/// <param name="sender">
		///     <para>
		///         The sender passed to the method.
		///     </para>
		///     <para>
		///         Should equal to <b>null</b> for static calls.
		///     </para>
		/// </param>
		/// <param name="e">
		///     <para>
		///         The event arguments.
		///     </para>
		/// </param>
		/// <param name="count">
		///     <para>
		///         The number of times the method needs to be invoked with the provided arguments.
		///     </para>
		/// </param>
		protected abstract void Invoke(TDelegate targetMethodCallback, object? sender, TEventArgs e, int count);

		/// <summary>
		///     <para>
		///         Performs asynchronously calling the method wrapped by <paramref name="targetMethodCallback" />.
		///     </para>
		/// </summary>
		/// <param name="targetMethodCallback">
		///     <para>
		///         The delegate wrapping the method the <see cref="CoreEventMethodInvocator" /> is supposed to call.
		///     </para>
		/// </param>
		/// <param name="sender">
		///     <para>
		///         The sender passed to the method.
		///     </para>
		///     <para>
		///         Should equal to <b>null</b> for static calls.
		///     </para>
		/// </param>
		/// <param name="e">
		///     <para>
		///         The event arguments.
		///     </para>
		/// </param>
		/// <param name="count">
		///     <para>
		///         The number of times the method needs to be invoked with the provided arguments.
		///     </para>
		/// </param>
		/// <param name="cancellationToken">
		///     <para>
		///         The cancellation token for the async task.
		///     </para>
		/// </param>
		protected abstract ValueTask InvokeAsync(
			TDelegate targetMethodCallback,
			object? sender,
			TEventArgs e,
			int count,
			CancellationToken cancellationToken
		);
	}

	/// <summary>
	///     <para>
	///         Contains a core event method invocator that is suited for blocking invoking of an asynchronous static method.
	///     </para>
	/// </summary>
	/// <typeparam name="TEventArgs"> The type of <b>EventArgs</b> the invocator is suited for. </typeparam>
	internal sealed class CoreStaticAsyncEventMethodInvocator<TEventArgs> : CoreStaticEventMethodInvocator<
		                                                                        TEventArgs,
		                                                                        procStaticAsyncEventCallback<TEventArgs>
	                                                                        >
	{
		/// <summary>
		///     <para>
		///         Initializes a new <see cref="CoreStaticAsyncEventMethodInvocator{TEventArgs}" />.
		///     </para>
		/// </summary>
		/// <param name="eventHandlerInterruptRegistry">
		///     <para>
		///         The <see cref="ICoreEventHandlerInterruptRegistry" /> used for invoking interrupt events before calling the
		///         method
		///         the <see cref="CoreEventMethodInvocator" />.
		///     </para>
		/// </param>
		/// <param name="targetMethodCallback">
		///     <para>
		///         The callback that wraps the method the <see cref="CoreEventMethodInvocator" /> calls.
		///     </para>
		/// </param>
		/// <param name="typeOfTarget">
		///     <para>
		///         The type of the class the method, the <see cref="CoreEventMethodInvocator" /> is supposed to call, is declared
		///         in.
		///     </para>
		/// </param>
		internal CoreStaticAsyncEventMethodInvocator(
			ICoreEventHandlerInterruptRegistry eventHandlerInterruptRegistry,
			procStaticAsyncEventCallback<TEventArgs> targetMethodCallback,
			Type typeOfTarget
		)
			: base(eventHandlerInterruptRegistry, targetMethodCallback, typeOfTarget)
		{
		}

		/// <summary>
		///     <para>
		///         Performs calling the method wrapped by
		///         <paramref
		///             name="targetMethodCallback" />
		///         .
		///     </para>
		/// </summary>
		/// <param name="targetMethodCallback">
		///     <para>
		///         The delegate wrapping the method the <see cref="CoreEventMethodInvocator" /> is supposed to call.
		///     </para>
		/// </param>
		/// <param name="sender">
		///     <para>
		///         The sender passed to the method.
		///     </para>
		///     <para>
		///         Should equal to <b>null</b> for static calls.
		///     </para>
		/// </param>
		/// <param name="e">
		///     <para>
		///         The event arguments.
		///     </para>
		/// </param>
		/// <param name="count">
		///     <para>
		///         The number of times the method needs to be invoked with the provided arguments.
		///     </para>
		/// </param>
		protected override void Invoke(
			procStaticAsyncEventCallback<TEventArgs> targetMethodCallback,
			object? sender,
			TEventArgs e,
			int count
		)
		{
			// Calls run one after another. Call i+1 starts only after call i has completed, and a
			// count of zero or less calls nothing.
			for (var i = 0; i < count; i++)
			{
				// This blocking path has no token of its own, so each handler call gets
				// CancellationToken.None and cannot be cancelled from here.
				ValueTask task = targetMethodCallback.Invoke(sender, e, CancellationToken.None);

				// A ValueTask may be consumed only once. AsTask is called only when the handler
				// has not already finished, so a completed call costs no Task allocation. Wait
				// blocks the caller until the handler finishes and rethrows its failure wrapped in
				// an AggregateException.
				if (task.IsCompletedSuccessfully is false)
				{
					task.AsTask()
					    .Wait();
				}
			}
		}

		/// <summary>
		///     <para>
		///         Performs asynchronously calling the method wrapped by
		///         <paramref
		///             name="targetMethodCallback" />
		///         .
		///     </para>
		/// </summary>
		/// <param name="targetMethodCallback">
		///     <para>
		///         The delegate wrapping the method the <see cref="CoreEventMethodInvocator" /> is supposed to call.
		///     </para>
		/// </param>
		/// <param name="sender">
		///     <para>
		///         The sender passed to the method.
		///     </para>
		///     <para>
		///         Should equal to <b>null</b> for static calls.
		///     </para>
		/// </param>
		/// <param name="e">
		///     <para>
		///         The event arguments.
		///     </para>
		/// </param>
		/// <param name="count">
		///     <para>
		///         The number of times the method needs to be invoked with the provided arguments.
		///     </para>
		/// </param>
		/// <param name="cancellationToken">
		///     <para>
		///         The cancellation token for the async task.
		///     </para>
		/// </param>
		protected override async ValueTask InvokeAsync(
			procStaticAsyncEventCallback<TEventArgs> targetMethodCallback,
			object? sender,
			TEventArgs e,
			int count,
			CancellationToken cancellationToken
		)
		{
			// Cancellation is left to the handler through the passed token. This loop itself never
			// checks the token between calls.
			for (var i = 0; i < count; i++)
			{
				// Each call is awaited before the next starts, so with count 3 the handler runs
				// three times in sequence. ConfigureAwait(false) keeps the continuation off any
				// captured synchronization context.
				await targetMethodCallback.Invoke(sender, e, cancellationToken)
				                          .ConfigureAwait(false);
			}
		}
	}

	/// <summary>
	///     <para>
	///         Contains a core event method invocator that is suited for invoking a static method.
	///     </para>
	/// </summary>
	/// <typeparam name="TEventArgs"> The type of <b>EventArgs</b> the invocator is suited for. </typeparam>
	internal sealed class CoreStaticSyncEventMethodInvocator<TEventArgs> : CoreStaticEventMethodInvocator<
		                                                                       TEventArgs,
		                                                                       procStaticSyncEventCallback<TEventArgs>
	                                                                       >
	{
		/// <summary>
		///     <para>
		///         Initializes a new <see cref="CoreStaticSyncEventMethodInvocator{TEventArgs}" />.
		///     </para>
		/// </summary>
		/// <param name="eventHandlerInterruptRegistry">
		///     <para>
		///         The <see cref="ICoreEventHandlerInterruptRegistry" /> used for invoking interrupt events before calling the
		///         method
		///         the <see cref="CoreEventMethodInvocator" />.
		///     </para>
		/// </param>
		/// <param name="targetMethodCallback">
		///     <para>
		///         The callback that wraps the method the <see cref="CoreEventMethodInvocator" /> calls.
		///     </para>
		/// </param>
		/// <param name="typeOfTarget">
		///     <para>
		///         The type of the class the method, the <see cref="CoreEventMethodInvocator" /> is supposed to call, is declared
		///         in.
		///     </para>
		/// </param>
		internal CoreStaticSyncEventMethodInvocator(
			ICoreEventHandlerInterruptRegistry eventHandlerInterruptRegistry,
			procStaticSyncEventCallback<TEventArgs> targetMethodCallback,
			Type typeOfTarget
		)
			: base(eventHandlerInterruptRegistry, targetMethodCallback, typeOfTarget)
		{
		}

		/// <summary>
		///     <para>
		///         Performs calling the method wrapped by
		///         <see
		///             cref="CoreStaticEventMethodInvocator{TEventArgs,procStaticSyncEventCallback{TEventArgs}}.Invoke(procStaticSyncEventCallback{TEventArgs},System.Nullable{object},TEventArgs,int)" />
		///         .
		///     </para>
		/// </summary>
		/// <param name="targetMethodCallback">
		///     <para>
		///         The delegate wrapping the method the <see cref="CoreEventMethodInvocator" /> is supposed to call.
		///     </para>
		/// </param>
		/// <param name="sender">
		///     <para>
		///         The sender passed to the method.
		///     </para>
		///     <para>
		///         Should equal to <b>null</b> for static calls.
		///     </para>
		/// </param>
		/// <param name="e">
		///     <para>
		///         The event arguments.
		///     </para>
		/// </param>
		/// <param name="count">
		///     <para>
		///         The number of times the method needs to be invoked with the provided arguments.
		///     </para>
		/// </param>
		protected override void Invoke(
			procStaticSyncEventCallback<TEventArgs> targetMethodCallback,
			object? sender,
			TEventArgs e,
			int count
		)
		{
			// A count of zero or less calls nothing. An exception stops the remaining repetitions.
			for (var i = 0; i < count; i++)
			{
				targetMethodCallback.Invoke(sender, e);
			}
		}

		/// <summary>
		///     <para>
		///         Performs asynchronously calling the method wrapped by
		///         <see
		///             cref="CoreStaticEventMethodInvocator{TEventArgs,procStaticSyncEventCallback{TEventArgs}}.Invoke(procStaticSyncEventCallback{TEventArgs},System.Nullable{object},TEventArgs,int)" />
		///         .
		///     </para>
		/// </summary>
		/// <param name="targetMethodCallback">
		///     <para>
		///         The delegate wrapping the method the <see cref="CoreEventMethodInvocator" /> is supposed to call.
		///     </para>
		/// </param>
		/// <param name="sender">
		///     <para>
		///         The sender passed to the method.
		///     </para>
		///     <para>
		///         Should equal to <b>null</b> for static calls.
		///     </para>
		/// </param>
		/// <param name="e">
		///     <para>
		///         The event arguments.
		///     </para>
		/// </param>
		/// <param name="count">
		///     <para>
		///         The number of times the method needs to be invoked with the provided arguments.
		///     </para>
		/// </param>
		/// <param name="cancellationToken">
		///     <para>
		///         The cancellation token for the async task.
		///     </para>
		/// </param>
		protected override ValueTask InvokeAsync(
			procStaticSyncEventCallback<TEventArgs> targetMethodCallback,
			object? sender,
			TEventArgs e,
			int count,
			CancellationToken cancellationToken
		)
		{
			for (var i = 0; i < count; i++)
			{
				// The token is checked before every call, so a cancellation stops the remaining
				// repetitions. The exception is thrown directly to the caller, not stored in the
				// returned ValueTask.
				cancellationToken.ThrowIfCancellationRequested();
				targetMethodCallback.Invoke(sender, e);
			}

			// This covers a token cancelled during the last call, or a cancelled token with a
			// count of zero or less. Either way the caller gets a cancelled ValueTask.
			if (cancellationToken.IsCancellationRequested)
			{
				return new ValueTask(Task.FromCanceled(cancellationToken));
			}

			return ValueTask.CompletedTask;
		}
	}

	/// <summary>
	///     <para>
	///         Contains a method that provides <see cref="CoreEventMethodInvocator" />s.
	///     </para>
	/// </summary>
	internal sealed class CoreEventMethodInvocatorProvider
	{
		/// <summary>
		///     <para>
		///         Contains the <see cref="ICoreEventHandlerInterruptRegistry" /> used for invoking interrupt events before calling
		///         the method the <see cref="CoreEventMethodInvocator" />.
		///     </para>
		/// </summary>
		private readonly ICoreEventHandlerInterruptRegistry _eventHandlerInterruptRegistry;

		/// <summary>
		///     <para>
		///         Contains the <see cref="CoreEventMethodInvocator" />s provided by the provider by their method info and event
		///         args type.
		///     </para>
		/// </summary>
		private readonly ConcurrentDictionary<(MethodInfo, Type), CoreEventMethodInvocator>
			_invocatorByMethodInfo;

		/// <summary>
		///     <para>
		///         Initializes a new <see cref="CoreEventMethodInvocatorProvider" />.
		///     </para>
		/// </summary>
		/// <param name="eventHandlerInterruptRegistry">
		///     <para>
		///         The <see cref="ICoreEventHandlerInterruptRegistry" /> used for invoking interrupt events before calling the
		///         method
		///         the <see cref="CoreEventMethodInvocator" />.
		///     </para>
		/// </param>
		internal CoreEventMethodInvocatorProvider(ICoreEventHandlerInterruptRegistry eventHandlerInterruptRegistry)
		{
			_eventHandlerInterruptRegistry = eventHandlerInterruptRegistry;

			// One cache per provider, shared by all threads that call it.
			_invocatorByMethodInfo = new ConcurrentDictionary<(MethodInfo, Type), CoreEventMethodInvocator>();
		}

		/// <summary>
		///     <para>
		///         Tries to get a <see cref="CoreEventMethodInvocator" /> with a known target specific value from the provider.
		///     </para>
		/// </summary>
		/// <param name="methodInfo"> TThe method info of the method the <see cref="CoreEventMethodInvocator" /> is supposed to call. </param>
		/// <param name="invocator">
		///     <para>
		///         The provided <see cref="CoreEventMethodInvocator" /> or <b>null</b>.
		///     </para>
		/// </param>
		/// <typeparam name="TEventArgs">
		///     <para>
		///         The type of <b>EventArgs</b> the invocator is suited for.
		///     </para>
		/// </typeparam>
		/// <returns>
		///     <para>
		///         <b>True</b> if the provider already contains a <see cref="CoreEventMethodInvocator" /> with the provided method
		///         info and event args type, else <b>false</b>.
		///     </para>
		/// </returns>
		internal bool TryGetInvocator<TEventArgs>(
			MethodInfo methodInfo,
			[MaybeNullWhen(false)] out CoreEventMethodInvocator<TEventArgs> invocator
		)
		{
			// The key pairs the method with the event-args type, so the same method used with two
			// event-args types gets two separate invocators.
			if (_invocatorByMethodInfo.TryGetValue((methodInfo, typeof(TEventArgs)),
			                                       out CoreEventMethodInvocator? result) is false)
			{
				invocator = null;
				return false;
			}

			// Values are only ever stored by GetInvocator for the same event-args type as the key,
			// so this cast matches.
			invocator = (CoreEventMethodInvocator<TEventArgs>)result!;
			return true;
		}

		/// <summary>
		///     <para>
		///         Gets a <see cref="CoreEventMethodInvocator" /> with a known target specific value.
		///     </para>
		/// </summary>
		/// <param name="methodInfo">
		///     <para>
		///         The method info of the method the <see cref="CoreEventMethodInvocator" /> is supposed to call.
		///     </para>
		/// </param>
		/// <typeparam name="TEventArgs">
		///     <para>
		///         The type of <b>EventArgs</b> the <see cref="CoreEventMethodInvocator" /> is suited for.
		///     </para>
		/// </typeparam>
		/// <returns>
		///     <para>
		///         The <see cref="CoreEventMethodInvocator" />.
		///     </para>
		/// </returns>
		internal CoreEventMethodInvocator<TEventArgs> GetInvocator<TEventArgs>(MethodInfo methodInfo)
		{
			// Under contention, GetOrAdd may run CreateInvocator more than once for the same key.
			// Only one result is stored and returned to every caller. Passing this as state lets
			// the lambda stay static and avoid a closure.
			return (CoreEventMethodInvocator<TEventArgs>)_invocatorByMethodInfo.GetOrAdd((methodInfo, typeof(TEventArgs)),
				static (key, @this) => @this.CreateInvocator(key),
				this);
		}

		/// <summary>
		///     <para>
		///         Creates a new <see cref="CoreEventMethodInvocator" />.
		///     </para>
		/// </summary>
		/// <param name="key">
		///     <para>
		///         The method info of the method the <see cref="CoreEventMethodInvocator" /> is supposed to call and the provided
		///         type of the <b>EventArgs</b> the invocator is suited for.
		///     </para>
		/// </param>
		/// <returns>
		///     <para>
		///         The <see cref="CoreEventMethodInvocator" />.
		///     </para>
		/// </returns>
		private CoreEventMethodInvocator CreateInvocator((MethodInfo methodInfo, Type typeOfEventArgs) key)
		{
			(MethodInfo methodInfo, Type typeOfEventArgs) = key;

			// Only methods returning exactly ValueTask take the asynchronous path. Every other
			// return type goes to the synchronous path and must fit that delegate shape, or
			// CreateDelegate throws an ArgumentException.
			if (methodInfo.ReturnType == typeof(ValueTask))
			{
				return CreateAsyncInvocator(methodInfo, typeOfEventArgs);
			}

			return CreateSyncInvocator(methodInfo, typeOfEventArgs);
		}

		/// <summary>
		///     <para>
		///         Creates a new synchronous <see cref="CoreEventMethodInvocator" />.
		///     </para>
		/// </summary>
		/// <param name="methodInfo">
		///     <para>
		///         The method-info of the method the <see cref="CoreEventMethodInvocator" /> is supposed to call.
		///     </para>
		/// </param>
		/// <param name="typeOfEventArgs">
		///     <para>
		///         The type of <b>EventArgs</b> the <see cref="CoreEventMethodInvocator" /> is suited for.
		///     </para>
		/// </param>
		/// <returns>
		///     <para>
		///         The <see cref="CoreEventMethodInvocator" />.
		///     </para>
		/// </returns>
		private CoreEventMethodInvocator CreateSyncInvocator(MethodInfo methodInfo, Type typeOfEventArgs)
		{
			// DeclaringType is null for methods declared at module level. Object is used in that
			// case so the generic types can still be built.
			Type targetType = methodInfo.DeclaringType ?? typeof(object);

			object? result;

			if (methodInfo.IsStatic)
			{
				Type delegateType = typeof(procStaticSyncEventCallback<>).MakeGenericType(typeOfEventArgs);
				// This creates an open static delegate. The method's parameters must match the
				// delegate built for typeOfEventArgs exactly, or CreateDelegate throws.
				Delegate delegateInstance = methodInfo.CreateDelegate(delegateType);

				// The arguments are passed in the order of the invocator's internal constructor:
				// registry, delegate, declaring type. That order must stay in step with the
				// constructor.
				result = CoreActivatorExtensions
				         .CreateInstance(typeof(CoreStaticSyncEventMethodInvocator<>).MakeGenericType(typeOfEventArgs),
					         _eventHandlerInterruptRegistry,
					         delegateInstance,
					         targetType);
			}
			else
			{
				// Instance invocators constrain TTarget to class. A struct declaring type is
				// therefore rejected here with a clear exception, instead of failing later in
				// MakeGenericType.
				if (targetType.IsValueType)
				{
					throw new CoreValueTypesNotSupportedException(targetType);
				}

				Type delegateType = typeof(procInstanceSyncEventCallback<,>).MakeGenericType(targetType,
					typeOfEventArgs);

				// This creates an open instance delegate whose first argument is the target. That
				// is why one delegate can serve every instance of the declaring type.
				Delegate delegateInstance = methodInfo.CreateDelegate(delegateType);

				// The arguments are passed in the order of the instance invocator's constructor:
				// registry, then delegate.
				result =
					(CoreEventMethodInvocator)CoreActivatorExtensions
					                          .CreateInstance(
						                          typeof(CoreInstanceSyncEventMethodInvocator<,>)
							                          .MakeGenericType(targetType, typeOfEventArgs),
						                          _eventHandlerInterruptRegistry,
						                          delegateInstance);
			}

			return (CoreEventMethodInvocator)result;
		}

		/// <summary>
		///     <para>
		///         Creates a new asynchronous <see cref="CoreEventMethodInvocator" />.
		///     </para>
		/// </summary>
		/// <param name="methodInfo">
		///     <para>
		///         The method-info of the method the <see cref="CoreEventMethodInvocator" /> is supposed to call.
		///     </para>
		/// </param>
		/// <param name="typeOfEventArgs">
		///     <para>
		///         The type of <b>EventArgs</b> the <see cref="CoreEventMethodInvocator" /> is suited for.
		///     </para>
		/// </param>
		/// <returns>
		///     <para>
		///         The <see cref="CoreEventMethodInvocator" />.
		///     </para>
		/// </returns>
		private CoreEventMethodInvocator CreateAsyncInvocator(MethodInfo methodInfo, Type typeOfEventArgs)
		{
			// DeclaringType is null for methods declared at module level. Object is used in that
			// case so the generic types can still be built.
			Type targetType = methodInfo.DeclaringType ?? typeof(object);

			object? result;

			if (methodInfo.IsStatic)
			{
				Type delegateType = typeof(procStaticAsyncEventCallback<>).MakeGenericType(typeOfEventArgs);
				Delegate delegateInstance = methodInfo.CreateDelegate(delegateType);

				result = CoreActivatorExtensions
				         .CreateInstance(typeof(CoreStaticAsyncEventMethodInvocator<>).MakeGenericType(typeOfEventArgs),
					         _eventHandlerInterruptRegistry,
					         delegateInstance,
					         targetType);
			}
			else
			{
				// Instance invocators constrain TTarget to class. A struct declaring type is
				// therefore rejected here with a clear exception, instead of failing later in
				// MakeGenericType.
				if (targetType.IsValueType)
				{
					throw new CoreValueTypesNotSupportedException(targetType);
				}

				Type delegateType = typeof(procInstanceAsyncEventCallback<,>).MakeGenericType(targetType,
					typeOfEventArgs);

				// This creates an open instance delegate whose first argument is the target, so
				// one cached invocator serves every instance.
				Delegate delegateInstance = methodInfo.CreateDelegate(delegateType);

				result =
					(CoreEventMethodInvocator)CoreActivatorExtensions
					                          .CreateInstance(
						                          typeof(CoreInstanceAsyncEventMethodInvocator<,>)
							                          .MakeGenericType(targetType, typeOfEventArgs),
						                          _eventHandlerInterruptRegistry,
						                          delegateInstance);
			}

			return (CoreEventMethodInvocator)result;
		}
	}
}
