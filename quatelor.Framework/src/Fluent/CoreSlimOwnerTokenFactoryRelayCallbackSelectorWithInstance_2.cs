/*
 * Selector for a relay token bound to an instance whose class type and interface type differ. The
 * callback receives the class, while the successor it returns builds a token typed by the
 * interface. Each overload copies the adapter and instance into a new successor, and nothing is
 * invoked until that successor's Create runs.
 */
using quatelor.Framework.Components;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Models;
using System;
using System.Threading.Tasks;

namespace quatelor.Framework.Fluent {
	public readonly struct CoreSlimOwnerTokenFactoryRelayCallbackSelectorWithInstance<TInstanceClass, TInstanceInterface> : ICoreSlimOwnerTokenFactoryRelayCallbackSelectorWithInstance<TInstanceClass, TInstanceInterface> where TInstanceClass : class, TInstanceInterface {
		private readonly ICoreSlimOwnerTokenFactoryAdapter _adapter;
		private readonly TInstanceClass _instance;

		/// <summary>
		/// Throws only for a default-constructed struct, since the constructor rejects a null
		/// adapter.
		/// </summary>
		private ICoreSlimOwnerTokenFactoryAdapter Adapter => _adapter ?? throw new CoreMemberAccessNotSupportedException(this, nameof(Adapter));

		public CoreSlimOwnerTokenFactoryRelayCallbackSelectorWithInstance(ICoreSlimOwnerTokenFactoryAdapter adapter, TInstanceClass instance) {
			_adapter = adapter ?? throw new ArgumentNullException(nameof(adapter));
			// The instance is stored without a null check, so a null instance travels on to the
			// adapter.
			_instance = instance;
		}

		public CoreSlimOwnerTokenFactoryRelaySuccessorWithInstance<TInstanceClass, TInstanceInterface> Call(Action<TInstanceClass> callback) => new CoreSlimOwnerTokenFactoryRelaySuccessorWithInstance<TInstanceClass, TInstanceInterface>(Adapter, _instance, callback);
		public CoreSlimOwnerTokenFactoryRelaySuccessorWithInstance<TInstanceClass, TInstanceInterface> CallAsync(Func<TInstanceClass, Task> callback) => new CoreSlimOwnerTokenFactoryRelaySuccessorWithInstance<TInstanceClass, TInstanceInterface>(Adapter, _instance, callback);
		public CoreSlimOwnerTokenFactoryRelaySuccessorWithInstance<TInstanceClass, TInstanceInterface> CallAsync(Func<TInstanceClass, ValueTask> callback) => new CoreSlimOwnerTokenFactoryRelaySuccessorWithInstance<TInstanceClass, TInstanceInterface>(Adapter, _instance, callback);
	}
}
