/*
 * First step of a fluent chain for relay tokens that have neither key nor instance. Each Call or
 * CallAsync overload wraps the stored adapter and the chosen callback in a successor, and that
 * successor's Create later asks the adapter for the token.
 */
using quatelor.Framework.Components;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Models;
using System;
using System.Threading.Tasks;

namespace quatelor.Framework.Fluent {
	public readonly struct CoreSlimOwnerTokenFactoryRelayCallbackSelector : ICoreSlimOwnerTokenFactoryRelayCallbackSelector<CoreSlimOwnerToken, CoreSlimOwnerTokenFactoryRelaySuccessor, Action, Func<Task>, Func<ValueTask>> {
		private readonly ICoreSlimOwnerTokenFactoryAdapter _adapter;

		/// <summary>
		/// A default instance of this struct skips the constructor and leaves the adapter null, so
		/// it fails here with CoreMemberAccessNotSupportedException rather than a null reference.
		/// </summary>
		private ICoreSlimOwnerTokenFactoryAdapter Adapter => _adapter ?? throw new CoreMemberAccessNotSupportedException(this, nameof(Adapter));

		public CoreSlimOwnerTokenFactoryRelayCallbackSelector(ICoreSlimOwnerTokenFactoryAdapter adapter) {
			_adapter = adapter ?? throw new ArgumentNullException(nameof(adapter));
		}

		public CoreSlimOwnerTokenFactoryRelaySuccessor Call(Action callback) => new CoreSlimOwnerTokenFactoryRelaySuccessor(Adapter, callback);
		public CoreSlimOwnerTokenFactoryRelaySuccessor CallAsync(Func<Task> callback) => new CoreSlimOwnerTokenFactoryRelaySuccessor(Adapter, callback);
		public CoreSlimOwnerTokenFactoryRelaySuccessor CallAsync(Func<ValueTask> callback) => new CoreSlimOwnerTokenFactoryRelaySuccessor(Adapter, callback);
	}
}
