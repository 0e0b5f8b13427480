/*
 * Selector for a relay token keyed by a TKey value. The callback overloads produce a keyed
 * successor that passes the key to the callback. WithInstance moves to the two-parameter selector
 * so that an instance can be attached as well.
 */
using quatelor.Framework.Components;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Models;
using System;
using System.Threading.Tasks;

namespace quatelor.Framework.Fluent {
	public readonly struct CoreSlimOwnerTokenFactoryRelayCallbackSelectorWithKey<TKey> : ICoreSlimOwnerTokenFactoryRelayCallbackSelectorWithKey<TKey> {
		private readonly ICoreSlimOwnerTokenFactoryAdapter _adapter;
		private readonly TKey _key;

		/// <summary>
		/// Reached with a null adapter only through a default struct, because the constructor
		/// itself rejects null.
		/// </summary>
		private ICoreSlimOwnerTokenFactoryAdapter Adapter => _adapter ?? throw new CoreMemberAccessNotSupportedException(this, nameof(Adapter));

		public CoreSlimOwnerTokenFactoryRelayCallbackSelectorWithKey(ICoreSlimOwnerTokenFactoryAdapter adapter, TKey key) {
			_adapter = adapter ?? throw new ArgumentNullException(nameof(adapter));
			_key = key;
		}

		/// <summary>
		/// Reading Adapter here means a default selector fails at this step rather than later in
		/// the chain.
		/// </summary>
		public CoreSlimOwnerTokenFactoryRelayCallbackSelectorWithKey<TKey, TInstance> WithInstance<TInstance>(TInstance instance) => new CoreSlimOwnerTokenFactoryRelayCallbackSelectorWithKey<TKey, TInstance>(Adapter, _key, instance);

		public CoreSlimOwnerTokenFactoryRelaySuccessorWithKey<TKey> Call(Action<TKey> callback) => new CoreSlimOwnerTokenFactoryRelaySuccessorWithKey<TKey>(Adapter, _key, callback);
		public CoreSlimOwnerTokenFactoryRelaySuccessorWithKey<TKey> CallAsync(Func<TKey, Task> callback) => new CoreSlimOwnerTokenFactoryRelaySuccessorWithKey<TKey>(Adapter, _key, callback);
		public CoreSlimOwnerTokenFactoryRelaySuccessorWithKey<TKey> CallAsync(Func<TKey, ValueTask> callback) => new CoreSlimOwnerTokenFactoryRelaySuccessorWithKey<TKey>(Adapter, _key, callback);
	}
}
