/*
 * Builds a relay token whose callback is given the stored key, from a sync, Task or ValueTask
 * callback taking TKey. The constructors collapse the three kinds into one Delegate field. Create
 * switches on its runtime type to call the matching CreateRelayTokenWithKey overload with the key.
 * The token is the non-generic CoreSlimOwnerToken, since no instance is involved.
 */
using quatelor.Framework.Components;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Models;
using System;
using System.Threading.Tasks;

namespace quatelor.Framework.Fluent {
	public readonly struct CoreSlimOwnerTokenFactoryRelaySuccessorWithKey<TKey> : ICoreSlimOwnerTokenFactorySuccessor<CoreSlimOwnerToken> {
		private readonly ICoreSlimOwnerTokenFactoryAdapter _adapter;
		private readonly TKey _key;
		private readonly Delegate _callback;

		private ICoreSlimOwnerTokenFactoryAdapter Adapter => _adapter ?? throw new CoreMemberAccessNotSupportedException(this, nameof(Adapter));

		public CoreSlimOwnerTokenFactoryRelaySuccessorWithKey(ICoreSlimOwnerTokenFactoryAdapter adapter, TKey key, Action<TKey> callback) : this(adapter, key, (Delegate)callback) {
		}
		public CoreSlimOwnerTokenFactoryRelaySuccessorWithKey(ICoreSlimOwnerTokenFactoryAdapter adapter, TKey key, Func<TKey, Task> callback) : this(adapter, key, (Delegate)callback) {
		}
		public CoreSlimOwnerTokenFactoryRelaySuccessorWithKey(ICoreSlimOwnerTokenFactoryAdapter adapter, TKey key, Func<TKey, ValueTask> callback) : this(adapter, key, (Delegate)callback) {
		}

		private CoreSlimOwnerTokenFactoryRelaySuccessorWithKey(ICoreSlimOwnerTokenFactoryAdapter adapter, TKey key, Delegate callback) {
			_adapter = adapter ?? throw new ArgumentNullException(nameof(adapter));
			// The key is stored without a check, so a null or default key goes to the adapter
			// unchanged.
			_key = key;
			_callback = callback ?? throw new ArgumentNullException(nameof(callback));
		}

		/// <summary>
		/// The null arm fires only for a default struct, because the constructor rejects a null
		/// callback. The discard arm reports any other delegate type with
		/// CoreTypeNotSupportedException.
		/// </summary>
		public CoreSlimOwnerToken Create() => _callback switch {
			Action<TKey> callbackSync => Adapter.CreateRelayTokenWithKey(_key, callbackSync),
			Func<TKey, Task> callbackAsync => Adapter.CreateRelayTokenWithKey(_key, callbackAsync),
			Func<TKey, ValueTask> callbackValueTaskAsync => Adapter.CreateRelayTokenWithKey(_key, callbackValueTaskAsync),
			null => throw new CoreMemberAccessNotSupportedException(this, nameof(Create)),
			_ => throw new CoreTypeNotSupportedException(_callback.GetType()),
		};

		ICoreOwnerToken ICoreOwnerTokenFactorySuccessor.Create() => Create();
	}
}
