/*
 * Selector for a relay token with both a key and an instance, reached from the single-key
 * selector's WithInstance. It offers two callback families: ones that take only the key and ones
 * that take the key and the instance. All six overloads hand the adapter, key, instance and
 * callback to the same keyed successor type, which picks the adapter overload in Create by the
 * callback's delegate type.
 */
using quatelor.Framework.Components;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Models;
using System;
using System.Threading.Tasks;

namespace quatelor.Framework.Fluent {
	public readonly struct CoreSlimOwnerTokenFactoryRelayCallbackSelectorWithKey<TKey, TInstance> : ICoreSlimOwnerTokenFactoryRelayCallbackSelectorWithKey<TKey, TInstance> {
		private readonly ICoreSlimOwnerTokenFactoryAdapter _adapter;
		private readonly TKey _key;
		private readonly TInstance _instance;

		/// <summary>
		/// Null only in a default struct, because the constructor throws ArgumentNullException for
		/// a null adapter.
		/// </summary>
		private ICoreSlimOwnerTokenFactoryAdapter Adapter => _adapter ?? throw new CoreMemberAccessNotSupportedException(this, nameof(Adapter));

		public CoreSlimOwnerTokenFactoryRelayCallbackSelectorWithKey(ICoreSlimOwnerTokenFactoryAdapter adapter, TKey key, TInstance instance) {
			_adapter = adapter ?? throw new ArgumentNullException(nameof(adapter));
			_key = key;
			_instance = instance;
		}

		/// <summary>
		/// Key-only callbacks still carry the instance, so the resulting token is typed by
		/// TInstance even though the callback never sees it.
		/// </summary>
		public CoreSlimOwnerTokenFactoryRelaySuccessorWithKey<TKey, TInstance> Call(Action<TKey> callback) => new CoreSlimOwnerTokenFactoryRelaySuccessorWithKey<TKey, TInstance>(Adapter, _key, _instance, callback);
		public CoreSlimOwnerTokenFactoryRelaySuccessorWithKey<TKey, TInstance> CallAsync(Func<TKey, Task> callback) => new CoreSlimOwnerTokenFactoryRelaySuccessorWithKey<TKey, TInstance>(Adapter, _key, _instance, callback);
		public CoreSlimOwnerTokenFactoryRelaySuccessorWithKey<TKey, TInstance> CallAsync(Func<TKey, ValueTask> callback) => new CoreSlimOwnerTokenFactoryRelaySuccessorWithKey<TKey, TInstance>(Adapter, _key, _instance, callback);

		public CoreSlimOwnerTokenFactoryRelaySuccessorWithKey<TKey, TInstance> Call(Action<TKey, TInstance> callback) => new CoreSlimOwnerTokenFactoryRelaySuccessorWithKey<TKey, TInstance>(Adapter, _key, _instance, callback);
		public CoreSlimOwnerTokenFactoryRelaySuccessorWithKey<TKey, TInstance> CallAsync(Func<TKey, TInstance, Task> callback) => new CoreSlimOwnerTokenFactoryRelaySuccessorWithKey<TKey, TInstance>(Adapter, _key, _instance, callback);
		public CoreSlimOwnerTokenFactoryRelaySuccessorWithKey<TKey, TInstance> CallAsync(Func<TKey, TInstance, ValueTask> callback) => new CoreSlimOwnerTokenFactoryRelaySuccessorWithKey<TKey, TInstance>(Adapter, _key, _instance, callback);
	}
}
