/*
 * WithAdapter starts the fluent chains that build slim tokens. One SlimTokenTypeSelector serves as
 * the first state of the dummy, dispose and relay chains by implementing all three selector
 * interfaces and returning itself from DummyToken, DisposeToken and RelayToken. Every further step
 * constructs a successor object that carries the same adapter along with the instance, references,
 * callback or key passed in, so the adapter is the state shared along the whole chain.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using quatelor.Framework.Components;
using quatelor.Framework.Models;

namespace quatelor.Framework.Fluent
{
	public sealed partial class CoreOwnerTokenFactoryInitiator
	{
		/// <summary>
		/// Starts the fluent creation of slim (struct) tokens through the given adapter.
		/// </summary>
		public ICoreSlimOwnerTokenFactoryTokenTypeSelector WithAdapter(ICoreSlimOwnerTokenFactoryAdapter adapter)
		{
			// The adapter is checked once here, so no later state checks it again.
			if (adapter is null)
				throw new ArgumentNullException(nameof(adapter));

			return new SlimTokenTypeSelector(adapter);
		}

		/// <summary>
		/// First state of the slim chains; every later state is a struct of part 001 bound to the
		/// same adapter.
		/// </summary>
		private sealed class SlimTokenTypeSelector : ICoreSlimOwnerTokenFactoryTokenTypeSelector,
			ICoreSlimOwnerTokenFactoryDummyInstanceSelector, ICoreSlimOwnerTokenFactoryDisposeInstanceSelector,
			ICoreSlimOwnerTokenFactoryRelayInstanceSelector
		{
			/// <summary>
			/// This is the selector's only state, and it is handed on unchanged to every successor.
			/// </summary>
			private readonly ICoreSlimOwnerTokenFactoryAdapter _adapter;

			internal SlimTokenTypeSelector(ICoreSlimOwnerTokenFactoryAdapter adapter) => _adapter = adapter;

			/// <summary>
			/// Returning this avoids an allocation per choice; the interface type only narrows
			/// which methods the caller can reach next.
			/// </summary>
			public ICoreSlimOwnerTokenFactoryDummyInstanceSelector DummyToken => this;
			public ICoreSlimOwnerTokenFactoryDisposeInstanceSelector DisposeToken => this;
			public ICoreSlimOwnerTokenFactoryRelayInstanceSelector RelayToken => this;

			/// <summary>
			/// Calling Create with no instance goes straight to the adapter's dummy token.
			/// </summary>
			public CoreSlimOwnerToken Create() => _adapter.CreateDummyToken();
			/// <summary>
			/// The base successor interface requires this Create; it returns the same token typed
			/// as ICoreOwnerToken.
			/// </summary>
			ICoreOwnerToken ICoreOwnerTokenFactorySuccessor.Create() => Create();
			public CoreSlimOwnerTokenFactoryDummyInstanceSuccessor<TInstance> WithInstance<TInstance>(TInstance instance) => new(_adapter, instance);

			/// <summary>
			/// Each of the dispose and async dispose choices comes as a single reference, a params
			/// array or a sequence; a lone argument binds to the single-reference overload.
			/// </summary>
			public CoreSlimOwnerTokenFactoryDisposeSuccessor Dispose(IDisposable reference) => new(_adapter, reference);
			public CoreSlimOwnerTokenFactoryDisposeSuccessor Dispose(params IDisposable[] references) => new(_adapter, references);
			public CoreSlimOwnerTokenFactoryDisposeSuccessor Dispose(IEnumerable<IDisposable> references) => new(_adapter, references);
			public CoreSlimOwnerTokenFactoryDisposeSuccessor DisposeAsync(IAsyncDisposable reference) => new(_adapter, reference);
			public CoreSlimOwnerTokenFactoryDisposeSuccessor DisposeAsync(params IAsyncDisposable[] references) => new(_adapter, references);
			public CoreSlimOwnerTokenFactoryDisposeSuccessor DisposeAsync(IEnumerable<IAsyncDisposable> references) => new(_adapter, references);
			/// <summary>
			/// Several selector interfaces declare WithInstance&lt;TInstance&gt;(TInstance) with
			/// different return types, and a class cannot have two public methods that differ only
			/// in return type, so only the dummy version is public and the others are explicit.
			/// </summary>
			CoreSlimOwnerTokenFactoryDisposeReferenceSelector<TInstance> ICoreSlimOwnerTokenFactoryDisposeInstanceSelector.WithInstance<TInstance>(TInstance instance) => new(_adapter, instance);

			public CoreSlimOwnerTokenFactoryRelaySuccessor Call(Action callback) => new(_adapter, callback);
			public CoreSlimOwnerTokenFactoryRelaySuccessor CallAsync(Func<Task> callback) => new(_adapter, callback);
			public CoreSlimOwnerTokenFactoryRelaySuccessor CallAsync(Func<ValueTask> callback) => new(_adapter, callback);
			CoreSlimOwnerTokenFactoryRelayCallbackSelectorWithInstance<TInstance> ICoreSlimOwnerTokenFactoryRelayInstanceSelector.WithInstance<TInstance>(TInstance instance) => new(_adapter, instance);
			/// <summary>
			/// The type arguments are given interface first, but the resulting selector takes them
			/// class first.
			/// </summary>
			public CoreSlimOwnerTokenFactoryRelayCallbackSelectorWithInstance<TInstanceClass, TInstanceInterface> WithInstance<TInstanceInterface, TInstanceClass>(TInstanceClass instance) where TInstanceClass : class, TInstanceInterface => new(_adapter, instance);
			public CoreSlimOwnerTokenFactoryRelayCallbackSelectorWithKey<TKey> WithKey<TKey>(TKey key) => new(_adapter, key);
			public CoreSlimOwnerTokenFactoryRelayCallbackSelectorWithKey<TKey, TInstance> WithKeyAndInstance<TKey, TInstance>(TKey key, TInstance instance) => new(_adapter, key, instance);
		}
	}
}
