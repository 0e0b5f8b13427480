/*
 * Holds an adapter and a parameterless callback until Create turns them into a relay token. The
 * three public constructors store the callback as a plain Delegate. Create then recovers its kind
 * with a type switch and picks the matching adapter overload, so sync, Task and ValueTask
 * callbacks share one field.
 */
using quatelor.Framework.Components;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Models;
using System;
using System.Threading.Tasks;

namespace quatelor.Framework.Fluent {
	public readonly struct CoreSlimOwnerTokenFactoryRelaySuccessor : ICoreSlimOwnerTokenFactorySuccessor<CoreSlimOwnerToken> {
		private readonly ICoreSlimOwnerTokenFactoryAdapter _adapter;
		private readonly Delegate _callback;

		private ICoreSlimOwnerTokenFactoryAdapter Adapter => _adapter ?? throw new CoreMemberAccessNotSupportedException(this, nameof(Adapter));

		public CoreSlimOwnerTokenFactoryRelaySuccessor(ICoreSlimOwnerTokenFactoryAdapter adapter, Action callback) : this(adapter, (Delegate)callback) {
		}
		public CoreSlimOwnerTokenFactoryRelaySuccessor(ICoreSlimOwnerTokenFactoryAdapter adapter, Func<Task> callback) : this(adapter, (Delegate)callback) {
		}
		public CoreSlimOwnerTokenFactoryRelaySuccessor(ICoreSlimOwnerTokenFactoryAdapter adapter, Func<ValueTask> callback) : this(adapter, (Delegate)callback) {
		}

		private CoreSlimOwnerTokenFactoryRelaySuccessor(ICoreSlimOwnerTokenFactoryAdapter adapter, Delegate callback) {
			_adapter = adapter ?? throw new ArgumentNullException(nameof(adapter));
			// This null check means the null arm in Create can only be reached by a default
			// struct.
			_callback = callback ?? throw new ArgumentNullException(nameof(callback));
		}

		/// <summary>
		/// Type patterns never match null, so a null callback, possible only in a default struct,
		/// reaches the null arm. The discard arm reports, with CoreTypeNotSupportedException, any
		/// delegate type that the public constructors cannot supply.
		/// </summary>
		public CoreSlimOwnerToken Create() => _callback switch {
			Action callbackSync => Adapter.CreateRelayToken(callbackSync),
			Func<Task> callbackAsync => Adapter.CreateRelayToken(callbackAsync),
			Func<ValueTask> callbackValueTaskAsync => Adapter.CreateRelayToken(callbackValueTaskAsync),
			null => throw new CoreMemberAccessNotSupportedException(this, nameof(Create)),
			_ => throw new CoreTypeNotSupportedException(_callback.GetType()),
		};

		/// <summary>
		/// Callers holding the non-generic successor interface get the same token, seen as
		/// ICoreOwnerToken.
		/// </summary>
		ICoreOwnerToken ICoreOwnerTokenFactorySuccessor.Create() => Create();
	}
}
