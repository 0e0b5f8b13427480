/*
 * Builds a relay token whose callback gets the instance as its concrete class while the token is
 * typed by the interface that the class implements. The constraint TInstanceClass : class,
 * TInstanceInterface guarantees the stored instance converts to TInstanceInterface. Three
 * constructors cover sync, Task and ValueTask callbacks, all kept in one Delegate field until
 * Create picks the adapter overload.
 */
using quatelor.Framework.Components;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Models;
using System;
using System.Threading.Tasks;

namespace quatelor.Framework.Fluent {
	public readonly struct CoreSlimOwnerTokenFactoryRelaySuccessorWithInstance<TInstanceClass, TInstanceInterface> : ICoreSlimOwnerTokenFactorySuccessor<CoreSlimOwnerToken<TInstanceInterface>> where TInstanceClass : class, TInstanceInterface {
		private readonly ICoreSlimOwnerTokenFactoryAdapter _adapter;
		private readonly TInstanceClass _instance;
		private readonly Delegate _callback;

		/// <summary>
		/// A default struct has a null adapter and fails here instead of inside the adapter call.
		/// </summary>
		private ICoreSlimOwnerTokenFactoryAdapter Adapter => _adapter ?? throw new CoreMemberAccessNotSupportedException(this, nameof(Adapter));

		public CoreSlimOwnerTokenFactoryRelaySuccessorWithInstance(ICoreSlimOwnerTokenFactoryAdapter adapter, TInstanceClass instance, Action<TInstanceClass> callback) : this(adapter, instance, (Delegate)callback) {
		}
		public CoreSlimOwnerTokenFactoryRelaySuccessorWithInstance(ICoreSlimOwnerTokenFactoryAdapter adapter, TInstanceClass instance, Func<TInstanceClass, Task> callback) : this(adapter, instance, (Delegate)callback) {
		}
		public CoreSlimOwnerTokenFactoryRelaySuccessorWithInstance(ICoreSlimOwnerTokenFactoryAdapter adapter, TInstanceClass instance, Func<TInstanceClass, ValueTask> callback) : this(adapter, instance, (Delegate)callback) {
		}

		private CoreSlimOwnerTokenFactoryRelaySuccessorWithInstance(ICoreSlimOwnerTokenFactoryAdapter adapter, TInstanceClass instance, Delegate callback) {
			_adapter = adapter ?? throw new ArgumentNullException(nameof(adapter));
			_instance = instance;
			_callback = callback ?? throw new ArgumentNullException(nameof(callback));
		}

		/// <summary>
		/// The explicit type arguments, interface first and class second, make the adapter return
		/// CoreSlimOwnerToken&lt;TInstanceInterface&gt; to match this method's return type. A null
		/// callback reaches its arm only in a default struct, because the constructor rejects null.
		/// </summary>
		public CoreSlimOwnerToken<TInstanceInterface> Create() => _callback switch {
			Action<TInstanceClass> callbackSync => Adapter.CreateRelayTokenWithInstance<TInstanceInterface, TInstanceClass>(_instance, callbackSync),
			Func<TInstanceClass, Task> callbackAsync => Adapter.CreateRelayTokenWithInstance<TInstanceInterface, TInstanceClass>(_instance, callbackAsync),
			Func<TInstanceClass, ValueTask> callbackValueTaskAsync => Adapter.CreateRelayTokenWithInstance<TInstanceInterface, TInstanceClass>(_instance, callbackValueTaskAsync),
			null => throw new CoreMemberAccessNotSupportedException(this, nameof(Create)),
			_ => throw new CoreTypeNotSupportedException(_callback.GetType()),
		};

		ICoreOwnerToken ICoreOwnerTokenFactorySuccessor.Create() => Create();
	}
}
