/*
 * Builds a relay token bound to an instance of TInstance from one of six callback kinds: sync,
 * Task or ValueTask, each either parameterless or taking the instance. The constructors funnel
 * every kind into one Delegate field. Create switches on the runtime delegate type to call the
 * matching CreateRelayTokenWithInstance overload, always passing the stored instance along. The
 * result is typed CoreSlimOwnerToken<TInstance> whatever the callback shape.
 */
using quatelor.Framework.Components;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Models;
using System;
using System.Threading.Tasks;

namespace quatelor.Framework.Fluent {
	public readonly struct CoreSlimOwnerTokenFactoryRelaySuccessorWithInstance<TInstance> : ICoreSlimOwnerTokenFactorySuccessor<CoreSlimOwnerToken<TInstance>> {
		private readonly ICoreSlimOwnerTokenFactoryAdapter _adapter;
		private readonly TInstance _instance;
		private readonly Delegate _callback;

		/// <summary>
		/// Throws only when the struct was created as default, since every constructor path rejects
		/// a null adapter.
		/// </summary>
		private ICoreSlimOwnerTokenFactoryAdapter Adapter => _adapter ?? throw new CoreMemberAccessNotSupportedException(this, nameof(Adapter));

		public CoreSlimOwnerTokenFactoryRelaySuccessorWithInstance(ICoreSlimOwnerTokenFactoryAdapter adapter, TInstance instance, Action callback) : this(adapter, instance, (Delegate)callback) {
		}
		public CoreSlimOwnerTokenFactoryRelaySuccessorWithInstance(ICoreSlimOwnerTokenFactoryAdapter adapter, TInstance instance, Func<Task> callback) : this(adapter, instance, (Delegate)callback) {
		}
		public CoreSlimOwnerTokenFactoryRelaySuccessorWithInstance(ICoreSlimOwnerTokenFactoryAdapter adapter, TInstance instance, Func<ValueTask> callback) : this(adapter, instance, (Delegate)callback) {
		}
		public CoreSlimOwnerTokenFactoryRelaySuccessorWithInstance(ICoreSlimOwnerTokenFactoryAdapter adapter, TInstance instance, Action<TInstance> callback) : this(adapter, instance, (Delegate)callback) {
		}
		public CoreSlimOwnerTokenFactoryRelaySuccessorWithInstance(ICoreSlimOwnerTokenFactoryAdapter adapter, TInstance instance, Func<TInstance, Task> callback) : this(adapter, instance, (Delegate)callback) {
		}
		public CoreSlimOwnerTokenFactoryRelaySuccessorWithInstance(ICoreSlimOwnerTokenFactoryAdapter adapter, TInstance instance, Func<TInstance, ValueTask> callback) : this(adapter, instance, (Delegate)callback) {
		}

		private CoreSlimOwnerTokenFactoryRelaySuccessorWithInstance(ICoreSlimOwnerTokenFactoryAdapter adapter, TInstance instance, Delegate callback) {
			_adapter = adapter ?? throw new ArgumentNullException(nameof(adapter));
			// The instance is left unchecked, so null is stored and handed to the adapter as is.
			_instance = instance;
			_callback = callback ?? throw new ArgumentNullException(nameof(callback));
		}

		/// <summary>
		/// Example: a Func&lt;TInstance, Task&gt; callback fails the Action,
		/// Action&lt;TInstance&gt; and Func&lt;Task&gt; arms and lands on the fourth, so the
		/// adapter receives the instance and that async callback. The arms differ in parameter
		/// count or return type, so only one of them fits a delegate built through these
		/// constructors. Null reaches its own arm only in a default struct.
		/// </summary>
		public CoreSlimOwnerToken<TInstance> Create() => _callback switch {
			Action callbackSync => Adapter.CreateRelayTokenWithInstance(_instance, callbackSync),
			Action<TInstance> callbackSyncWithInstance => Adapter.CreateRelayTokenWithInstance(_instance, callbackSyncWithInstance),
			Func<Task> callbackAsync => Adapter.CreateRelayTokenWithInstance(_instance, callbackAsync),
			Func<TInstance, Task> callbackAsyncWithInstance => Adapter.CreateRelayTokenWithInstance(_instance, callbackAsyncWithInstance),
			Func<ValueTask> callbackValueTaskAsync => Adapter.CreateRelayTokenWithInstance(_instance, callbackValueTaskAsync),
			Func<TInstance, ValueTask> callbackValueTaskAsyncWithInstance => Adapter.CreateRelayTokenWithInstance(_instance, callbackValueTaskAsyncWithInstance),
			null => throw new CoreMemberAccessNotSupportedException(this, nameof(Create)),
			_ => throw new CoreTypeNotSupportedException(_callback.GetType()),
		};

		ICoreOwnerToken ICoreOwnerTokenFactorySuccessor.Create() => Create();
	}
}
