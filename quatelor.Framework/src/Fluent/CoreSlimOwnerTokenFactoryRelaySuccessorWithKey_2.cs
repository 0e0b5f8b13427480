/*
 * Builds a relay token carrying both a key and an instance, from six callback kinds: sync, Task or
 * ValueTask, each taking either the key alone or the key and the instance. All constructors store
 * the callback in one Delegate field. Create switches on its runtime type and calls the
 * CreateRelayTokenWithKey overload that takes the key, the instance and that exact delegate type.
 * Every result is CoreSlimOwnerToken<TInstance>, so the instance types the token even when the
 * callback only sees the key.
 */
using quatelor.Framework.Components;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Models;
using System;
using System.Threading.Tasks;

namespace quatelor.Framework.Fluent {
	public readonly struct CoreSlimOwnerTokenFactoryRelaySuccessorWithKey<TKey, TInstance> : ICoreSlimOwnerTokenFactorySuccessor<CoreSlimOwnerToken<TInstance>> {
		private readonly ICoreSlimOwnerTokenFactoryAdapter _adapter;
		private readonly TKey _key;
		private readonly TInstance _instance;
		private readonly Delegate _callback;

		/// <summary>
		/// Null only in a default struct, because the constructor rejects a null adapter.
		/// </summary>
		private ICoreSlimOwnerTokenFactoryAdapter Adapter => _adapter ?? throw new CoreMemberAccessNotSupportedException(this, nameof(Adapter));

		public CoreSlimOwnerTokenFactoryRelaySuccessorWithKey(ICoreSlimOwnerTokenFactoryAdapter adapter, TKey key, TInstance instance, Action<TKey> callback) : this(adapter, key, instance, (Delegate)callback) {
		}
		public CoreSlimOwnerTokenFactoryRelaySuccessorWithKey(ICoreSlimOwnerTokenFactoryAdapter adapter, TKey key, TInstance instance, Action<TKey, TInstance> callback) : this(adapter, key, instance, (Delegate)callback) {
		}
		public CoreSlimOwnerTokenFactoryRelaySuccessorWithKey(ICoreSlimOwnerTokenFactoryAdapter adapter, TKey key, TInstance instance, Func<TKey, Task> callback) : this(adapter, key, instance, (Delegate)callback) {
		}
		public CoreSlimOwnerTokenFactoryRelaySuccessorWithKey(ICoreSlimOwnerTokenFactoryAdapter adapter, TKey key, TInstance instance, Func<TKey, TInstance, Task> callback) : this(adapter, key, instance, (Delegate)callback) {
		}
		public CoreSlimOwnerTokenFactoryRelaySuccessorWithKey(ICoreSlimOwnerTokenFactoryAdapter adapter, TKey key, TInstance instance, Func<TKey, ValueTask> callback) : this(adapter, key, instance, (Delegate)callback) {
		}
		public CoreSlimOwnerTokenFactoryRelaySuccessorWithKey(ICoreSlimOwnerTokenFactoryAdapter adapter, TKey key, TInstance instance, Func<TKey, TInstance, ValueTask> callback) : this(adapter, key, instance, (Delegate)callback) {
		}

		private CoreSlimOwnerTokenFactoryRelaySuccessorWithKey(ICoreSlimOwnerTokenFactoryAdapter adapter, TKey key, TInstance instance, Delegate callback) {
			_adapter = adapter ?? throw new ArgumentNullException(nameof(adapter));
			// Neither the key nor the instance is checked, so null values pass through to the
			// adapter.
			_key = key;
			_instance = instance;
			_callback = callback ?? throw new ArgumentNullException(nameof(callback));
		}

		/// <summary>
		/// Example: an Action&lt;TKey, TInstance&gt; callback fails the Action&lt;TKey&gt; arm,
		/// since its arity differs, and matches the second arm, so the adapter gets the key, the
		/// instance and the two-argument action. Type patterns skip null, which therefore reaches
		/// the null arm, and that is possible only in a default struct.
		/// </summary>
		public CoreSlimOwnerToken<TInstance> Create() => _callback switch {
			Action<TKey> callbackSync => Adapter.CreateRelayTokenWithKey(_key, _instance, callbackSync),
			Action<TKey, TInstance> callbackSyncWithInstance => Adapter.CreateRelayTokenWithKey(_key, _instance, callbackSyncWithInstance),
			Func<TKey, Task> callbackAsync => Adapter.CreateRelayTokenWithKey(_key, _instance, callbackAsync),
			Func<TKey, TInstance, Task> callbackAsyncWithInstance => Adapter.CreateRelayTokenWithKey(_key, _instance, callbackAsyncWithInstance),
			Func<TKey, ValueTask> callbackValueTaskAsync => Adapter.CreateRelayTokenWithKey(_key, _instance, callbackValueTaskAsync),
			Func<TKey, TInstance, ValueTask> callbackValueTaskAsyncWithInstance => Adapter.CreateRelayTokenWithKey(_key, _instance, callbackValueTaskAsyncWithInstance),
			null => throw new CoreMemberAccessNotSupportedException(this, nameof(Create)),
			_ => throw new CoreTypeNotSupportedException(_callback.GetType()),
		};

		/// <summary>
		/// Returns the same token, seen through the non-generic successor interface as
		/// ICoreOwnerToken.
		/// </summary>
		ICoreOwnerToken ICoreOwnerTokenFactorySuccessor.Create() => Create();
	}
}
