using quatelor.Framework.Components;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Helpers;
using quatelor.Framework.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;


namespace quatelor.Framework.Fluent
	{
	#region Initiator

	/// <summary>
	/// Default implementation of a fluent token factory initiator.
	/// This class provides the entry point for selecting token types and
	/// is the only way to create a <see cref="ICoreOwnerTokenFactoryTokenTypeSelector"/> instance.
	/// It hands out the private implementation class <see cref="TokenTypeSelector"/> that processes states and produces
	/// <see cref="ICoreOwnerToken"/> or <see cref="ICoreOwnerToken{TInstance}"/> instances.
	/// </summary>
	public sealed partial class CoreOwnerTokenFactoryInitiator : ICoreOwnerTokenFactoryInitiator
		{
		/// <summary>
		/// Initializes the fluent token creation process by assigning an adapter to the token builder.
		/// The adapter serves as the provider of the specific token creation logic (e.g., delegates, dummy tokens, callbacks).
		/// This method is the required starter for all fluent token creation sequences.
		/// </summary>
		/// <remarks>
		/// The returned <see cref="ICoreOwnerTokenFactoryTokenTypeSelector"/> is the first successor in the fluent chain.
		/// Subsequent methods (e.g., selecting token type, providing callbacks, or disposables) build upon this scope.
		/// </remarks>
		public ICoreOwnerTokenFactoryTokenTypeSelector WithAdapter(ICoreOwnerTokenFactoryAdapter adapter)
			{
			// The adapter is checked once here; every state object created later receives this
			// same non-null adapter and never checks it again.
			if (adapter is null)
				throw new ArgumentNullException(nameof(adapter));

			// Each call returns a fresh selector bound to the given adapter, so separate chains
			// never share state.
			return new TokenTypeSelector(adapter);
			}

		#region Type selector
		/// <summary>
		/// Concrete sealed implementation of <see cref="ICoreOwnerTokenFactoryTokenTypeSelector"/>.
		/// This class serves as the foundational state for all token creation sequences.
		/// It acts as an entry-point for selecting the desired token type and defining all simple,
		/// state-free token creation processes (e.g., dummy tokens or simple synchronous relays/actions).
		/// Complex sequences requiring parameters (e.g., dispose references, typed relays, or instances)
		/// delegate to specialized state implementations below.
		/// </summary>
		private sealed class TokenTypeSelector : ICoreOwnerTokenFactoryTokenTypeSelector,
		                                     ICoreOwnerTokenFactoryDummyInstanceSelector, ICoreOwnerTokenFactorySuccessor,
		                                     ICoreOwnerTokenFactoryDisposeInstanceSelector, ICoreOwnerTokenFactoryDisposeReferenceSelector<ICoreOwnerToken>,
		                                     ICoreOwnerTokenFactoryRelayInstanceSelector, ICoreOwnerTokenFactoryRelayCallbackSelector, ICoreOwnerTokenFactoryRelayCallbackSelector<ICoreOwnerToken,
		                                     Action, Func<Task>, Func<ValueTask>>, ICoreOwnerTokenFactorySuccessor<ICoreOwnerToken>
			{
			#region Fields
			/// <summary>
			/// Stores the adapter used to create the requested tokens.
			/// The adapter encapsulates the actual token creation strategy and is immutable for this instance.
			/// </summary>
			private readonly ICoreOwnerTokenFactoryAdapter _adapter;
			#endregion

			#region Properties

			/// <summary>
			/// The token type properties return this same object under a narrower interface. The
			/// selector is stateless apart from the adapter, so reusing it costs no allocation.
			/// </summary>
			ICoreOwnerTokenFactoryDummyInstanceSelector ICoreOwnerTokenFactoryTokenTypeSelector.DummyToken =>
				this;

			ICoreOwnerTokenFactoryDisposeInstanceSelector ICoreOwnerTokenFactoryTokenTypeSelector.DisposeToken =>
				this;

			ICoreOwnerTokenFactoryRelayInstanceSelector ICoreOwnerTokenFactoryTokenTypeSelector.RelayToken =>
				this;

			#endregion

			#region Constructors
			/// <summary>
			/// Initializes the token-type selector with a concrete adapter.
			/// </summary>
			/// <remarks>
			/// The assigned adapter is immutable and is used for all token construction calls
			/// performed by the selected token type builder.
			/// </remarks>
			internal TokenTypeSelector(ICoreOwnerTokenFactoryAdapter adapter) =>
				_adapter = adapter;
			#endregion

			#region Methods

			/// <summary>
			/// Both Create overloads build the same empty token; they exist because the selector is
			/// also returned as the successor when no dispose reference is given.
			/// </summary>
			ICoreOwnerToken ICoreOwnerTokenFactorySuccessor.Create() =>
			    _adapter.CreateDummyToken();

			ICoreOwnerToken ICoreOwnerTokenFactorySuccessor<ICoreOwnerToken>.Create() =>
				_adapter.CreateDummyToken();

            /// <summary>
            /// Binding an instance moves the chain to a separate generic state, because the
            /// instance type must flow into every later token type.
            /// </summary>
            ICoreOwnerTokenFactoryDisposeReferenceSelector<ICoreOwnerToken<TInstance>> ICoreOwnerTokenFactoryDisposeInstanceSelector.WithInstance<TInstance>(TInstance instance)
				{
				return new DisposeTokenReferenceSelector<TInstance>(_adapter, instance);
				}

			ICoreOwnerTokenFactoryRelayInstanceCallbackSelector<TInstance> ICoreOwnerTokenFactoryRelayInstanceSelector.WithInstance<TInstance>(TInstance instance) =>
			    new RelayTokenInstanceCallbackSelector<TInstance>(_adapter, instance);

			/// <summary>
			/// The first type argument is the interface the token is typed by and the second the
			/// concrete class; the class must derive from or implement the interface.
			/// </summary>
			ICoreOwnerTokenFactoryRelayInstanceCallbackSelector<TInstanceClass, TInstanceInterface> ICoreOwnerTokenFactoryRelayInstanceSelector.WithInstance<TInstanceInterface, TInstanceClass>(TInstanceClass instance) =>
			    new RelayTokenInstanceCallbackSelector<TInstanceClass, TInstanceInterface>(_adapter, instance);

            ICoreOwnerTokenFactoryRelayKeyCallbackSelector<TKey> ICoreOwnerTokenFactoryRelayInstanceSelector.WithKey<TKey>(TKey key) =>
                new RelayTokenKeyCallbackSelector<TKey>(_adapter, key);

			/// <summary>
			/// Supplying key and instance together lands in the same state as WithKey followed by
			/// WithInstance.
			/// </summary>
			ICoreOwnerTokenFactoryRelayKeyCallbackSelector<TKey, TInstance> ICoreOwnerTokenFactoryRelayInstanceSelector.WithKeyAndInstance<TKey, TInstance>(TKey key, TInstance instance) =>
			    new RelayTokenKeyCallbackSelector<TKey, TInstance>(_adapter, key, instance);

            ICoreOwnerTokenFactorySuccessor<ICoreOwnerToken<TInstance>> ICoreOwnerTokenFactoryDummyInstanceSelector.WithInstance<TInstance>(TInstance instance) =>
                new DummyTokenSuccessor<TInstance>(_adapter, instance);

			ICoreOwnerTokenFactorySuccessor<ICoreOwnerToken> ICoreOwnerTokenFactoryDisposeReferenceSelector<ICoreOwnerToken>.Dispose(IDisposable? reference)
				{
				// A null reference does not throw. The chain falls back to this selector, whose
				// Create builds an empty dummy token, so calling Dispose(null) equals asking for a
				// dummy token.
				if (reference is not null)
					return new DisposeSyncSingleReferenceTokenSuccessor(_adapter, reference);
				return this;
				}

			ICoreOwnerTokenFactorySuccessor<ICoreOwnerToken> ICoreOwnerTokenFactoryDisposeReferenceSelector<ICoreOwnerToken>.Dispose(params IDisposable?[]? references)
				{
				// A null array falls back to a dummy token. A non-null array is passed on as is,
				// including any null entries, so how null elements are treated is up to the
				// adapter.
				if (references is not null)
					return new DisposeSyncMultiReferenceTokenSuccessor(_adapter, references);
				return this;
				}

			ICoreOwnerTokenFactorySuccessor<ICoreOwnerToken> ICoreOwnerTokenFactoryDisposeReferenceSelector<ICoreOwnerToken>.Dispose(IEnumerable<IDisposable?>? references)
				{
				// A null sequence falls back to a dummy token. AsReadOnly turns the sequence into
				// the IReadOnlyList the successor expects; an empty sequence still yields a
				// dispose token with no references.
				if (references is not null)
					return new DisposeSyncMultiReferenceTokenSuccessor(_adapter, references.AsReadOnly());
				return this;
				}

			ICoreOwnerTokenFactorySuccessor<ICoreOwnerToken> ICoreOwnerTokenFactoryDisposeReferenceSelector<ICoreOwnerToken>.DisposeAsync(IAsyncDisposable? reference)
				{
				// Same null rule as the synchronous overload: no reference means a dummy token
				// rather than an exception.
				if (reference is not null)
					return new DisposeAsyncSingleReferenceTokenSuccessor(_adapter, reference);
				return this;
				}

			ICoreOwnerTokenFactorySuccessor<ICoreOwnerToken> ICoreOwnerTokenFactoryDisposeReferenceSelector<ICoreOwnerToken>.DisposeAsync(params IAsyncDisposable?[]? references)
				{
				// A null array falls back to a dummy token; null elements inside a non-null array
				// are passed on unchanged.
				if (references is not null)
					return new DisposeAsyncMultiReferenceTokenSuccessor(_adapter, references);
				return this;
				}

			ICoreOwnerTokenFactorySuccessor<ICoreOwnerToken> ICoreOwnerTokenFactoryDisposeReferenceSelector<ICoreOwnerToken>.DisposeAsync(IEnumerable<IAsyncDisposable?>? references)
				{
				// A null sequence falls back to a dummy token; otherwise it is converted to the
				// read-only list the successor stores.
				if (references is not null)
					return new DisposeAsyncMultiReferenceTokenSuccessor(_adapter, references.AsReadOnly());
				return this;
				}

			ICoreOwnerTokenFactorySuccessor<ICoreOwnerToken> ICoreOwnerTokenFactoryRelayCallbackSelector<ICoreOwnerToken, Action, Func<Task>, Func<ValueTask>>.Call(Action callback)
				{
				// Unlike dispose references, callbacks are mandatory: null throws at once instead
				// of falling back to a dummy token, so the error surfaces at configuration time,
				// not at Create.
				if (callback is null)
					throw new ArgumentNullException(nameof(callback));
				return new RelayTokenSuccessor(_adapter, callback);
				}

			ICoreOwnerTokenFactorySuccessor<ICoreOwnerToken> ICoreOwnerTokenFactoryRelayCallbackSelector<ICoreOwnerToken, Action, Func<Task>, Func<ValueTask>>.CallAsync(Func<Task> callback)
				{
				if (callback is null)
					throw new ArgumentNullException(nameof(callback));
				return new RelayTokenSuccessor(_adapter, callback);
				}

			ICoreOwnerTokenFactorySuccessor<ICoreOwnerToken> ICoreOwnerTokenFactoryRelayCallbackSelector<ICoreOwnerToken, Action, Func<Task>, Func<ValueTask>>.CallAsync(Func<ValueTask> callback)
				{
				if (callback is null)
					throw new ArgumentNullException(nameof(callback));
				return new RelayTokenSuccessor(_adapter, callback);
				}

            #endregion

            }
		#endregion

			#region Dispose
			/// <summary>
			/// A state holder for generic dispose token creation, capturing the adapter and target instance.
			/// Selects disposals (sync or async) and transitions to successor states that create the final token.
			/// Supports generic instances for type-safety in continued sequences.
			/// </summary>
			private sealed class DisposeTokenReferenceSelector<TInstance> : ICoreOwnerTokenFactoryDisposeReferenceSelector<ICoreOwnerToken<TInstance>>
				{
				#region Fields
				private readonly ICoreOwnerTokenFactoryAdapter _adapter;
				private readonly TInstance _instance;
				#endregion

				#region Constructors
				/// <summary>
				/// Initializes the dispose selector with adapter and instance.
				/// </summary>
				internal DisposeTokenReferenceSelector(ICoreOwnerTokenFactoryAdapter adapter, TInstance instance)
					{
					_adapter = adapter;
					_instance = instance;
					}
				#endregion

				#region Methods

				ICoreOwnerTokenFactorySuccessor<ICoreOwnerToken<TInstance>> ICoreOwnerTokenFactoryDisposeReferenceSelector<ICoreOwnerToken<TInstance>>.Dispose(IDisposable? reference)
					{
					// With an instance bound, a null reference falls back to an instance-scoped
					// dummy token, so the caller still gets ICoreOwnerToken<TInstance>.
					if (reference is not null)
						return new DisposeSyncSingleReferenceTokenSuccessor<TInstance>(_adapter, _instance, reference);
					return new DummyTokenSuccessor<TInstance>(_adapter, _instance);
					}

				ICoreOwnerTokenFactorySuccessor<ICoreOwnerToken<TInstance>> ICoreOwnerTokenFactoryDisposeReferenceSelector<ICoreOwnerToken<TInstance>>.Dispose(params IDisposable?[]? references)
					{
					// A null array yields an instance-scoped dummy token; a non-null array, even
					// empty, yields a dispose token.
					if (references is not null)
						return new DisposeSyncMultiReferenceTokenSuccessor<TInstance>(_adapter, _instance, references);
					return new DummyTokenSuccessor<TInstance>(_adapter, _instance);
					}

				ICoreOwnerTokenFactorySuccessor<ICoreOwnerToken<TInstance>> ICoreOwnerTokenFactoryDisposeReferenceSelector<ICoreOwnerToken<TInstance>>.Dispose(IEnumerable<IDisposable?>? references)
					{
					// A null sequence yields an instance-scoped dummy token; otherwise it is
					// converted with AsReadOnly before being stored.
					if (references is not null)
						return new DisposeSyncMultiReferenceTokenSuccessor<TInstance>(_adapter, _instance, references.AsReadOnly());
					return new DummyTokenSuccessor<TInstance>(_adapter, _instance);
					}

				ICoreOwnerTokenFactorySuccessor<ICoreOwnerToken<TInstance>> ICoreOwnerTokenFactoryDisposeReferenceSelector<ICoreOwnerToken<TInstance>>.DisposeAsync(IAsyncDisposable? reference)
					{
					// A null async reference yields an instance-scoped dummy token instead of
					// throwing.
					if (reference is not null)
						return new DisposeAsyncSingleReferenceTokenSuccessor<TInstance>(_adapter, _instance, reference);
					return new DummyTokenSuccessor<TInstance>(_adapter, _instance);
					}

				ICoreOwnerTokenFactorySuccessor<ICoreOwnerToken<TInstance>> ICoreOwnerTokenFactoryDisposeReferenceSelector<ICoreOwnerToken<TInstance>>.DisposeAsync(params IAsyncDisposable?[]? references)
					{
					// A null array yields an instance-scoped dummy token; null elements in a
					// non-null array are passed on unchanged.
					if (references is not null)
						return new DisposeAsyncMultiReferenceTokenSuccessor<TInstance>(_adapter, _instance, references);
					return new DummyTokenSuccessor<TInstance>(_adapter, _instance);
					}

				ICoreOwnerTokenFactorySuccessor<ICoreOwnerToken<TInstance>> ICoreOwnerTokenFactoryDisposeReferenceSelector<ICoreOwnerToken<TInstance>>.DisposeAsync(IEnumerable<IAsyncDisposable?>? references)
					{
					// A null sequence yields an instance-scoped dummy token; otherwise it is
					// converted with AsReadOnly before being stored.
					if (references is not null)
						return new DisposeAsyncMultiReferenceTokenSuccessor<TInstance>(_adapter, _instance, references.AsReadOnly());
					return new DummyTokenSuccessor<TInstance>(_adapter, _instance);
					}
				#endregion
				}

			/// <summary>
			/// Successor for sync single-reference dispose tokens.
			/// Delegates creation to the adapter's strongly-typed synchronous dispose method.
			/// </summary>
			private sealed class DisposeSyncSingleReferenceTokenSuccessor : ICoreOwnerTokenFactorySuccessor<ICoreOwnerToken>, ICoreOwnerTokenFactorySuccessor
				{
				#region Fields
				private readonly ICoreOwnerTokenFactoryAdapter _adapter;
				private readonly IDisposable _reference;
				#endregion

				#region Constructors
				/// <summary>
				/// Initializes the successor with adapter and reference.
				/// </summary>
				internal DisposeSyncSingleReferenceTokenSuccessor(ICoreOwnerTokenFactoryAdapter adapter, IDisposable reference)
					{
					_adapter = adapter;
					_reference = reference;
					}
				#endregion

				#region Methods
				/// <summary>
				/// Null was already excluded by the selector, so the adapter always gets a non-null
				/// reference here.
				/// </summary>
				public ICoreOwnerToken Create() =>
				    _adapter.CreateDisposeToken(_reference);
				#endregion
				}

			/// <summary>
			/// typed variant of the sync single-reference dispose successor.
			/// </summary>
			private sealed class DisposeSyncSingleReferenceTokenSuccessor<TInstance> : ICoreOwnerTokenFactorySuccessor<ICoreOwnerToken<TInstance>>, ICoreOwnerTokenFactorySuccessor
				{
				#region Fields
				private readonly ICoreOwnerTokenFactoryAdapter _adapter;
				private readonly TInstance _instance;
				private readonly IDisposable _reference;
				#endregion

				#region Constructors
				/// <summary>
				/// Initializes the successor with adapter, instance, and reference.
				/// </summary>
				internal DisposeSyncSingleReferenceTokenSuccessor(ICoreOwnerTokenFactoryAdapter adapter, TInstance instance, IDisposable reference)
					{
					_adapter = adapter;
					_instance = instance;
					_reference = reference;
					}
				#endregion

				#region Methods

				public ICoreOwnerToken<TInstance> Create() =>
				    _adapter.CreateDisposeToken(_instance, _reference);

				/// <summary>
				/// The non-generic Create forwards to the typed one, so both interfaces return the
				/// same token kind.
				/// </summary>
				ICoreOwnerToken ICoreOwnerTokenFactorySuccessor.Create() =>
					Create();

				#endregion
				}

			/// <summary>
			/// Successor for sync multi-reference dispose tokens (non-generic TInstance).
			/// </summary>
			private sealed class DisposeSyncMultiReferenceTokenSuccessor : ICoreOwnerTokenFactorySuccessor<ICoreOwnerToken>, ICoreOwnerTokenFactorySuccessor
				{
				#region Fields
				private readonly ICoreOwnerTokenFactoryAdapter _adapter;
				private readonly IReadOnlyList<IDisposable> _references;
				#endregion

				#region Constructors
				/// <summary>
				/// Initializes the successor with adapter and references.
				/// </summary>
				internal DisposeSyncMultiReferenceTokenSuccessor(ICoreOwnerTokenFactoryAdapter adapter, IReadOnlyList<IDisposable> references)
					{
					_adapter = adapter;
					_references = references;
					}
				#endregion

				#region Methods
				public ICoreOwnerToken Create()
					{
					// The list may hold null elements when it came from a params array; they are
					// passed on unchanged.
					return _adapter.CreateDisposeToken(_references);
					}
				#endregion
				}

			/// <summary>
			/// Generic variant of the sync multi-reference dispose successor.
			/// </summary>
			private sealed class DisposeSyncMultiReferenceTokenSuccessor<TInstance> : ICoreOwnerTokenFactorySuccessor<ICoreOwnerToken<TInstance>>, ICoreOwnerTokenFactorySuccessor
				{
				#region Fields
				private readonly ICoreOwnerTokenFactoryAdapter _adapter;
				private readonly TInstance _instance;
				private readonly IReadOnlyList<IDisposable> _references;
				#endregion

				#region Constructors
				/// <summary>
				/// Initializes the successor with adapter, instance, and references.
				/// </summary>
				internal DisposeSyncMultiReferenceTokenSuccessor(ICoreOwnerTokenFactoryAdapter adapter, TInstance instance, IReadOnlyList<IDisposable> references)
					{
					_adapter = adapter;
					_instance = instance;
					_references = references;
					}
				#endregion

				#region Methods

				public ICoreOwnerToken<TInstance> Create() =>
				    _adapter.CreateDisposeToken(_instance, _references);

				ICoreOwnerToken ICoreOwnerTokenFactorySuccessor.Create() =>
					Create();

				#endregion
				}

			/// <summary>
			/// Successor for async single-reference dispose tokens (non-generic TInstance).
			/// </summary>
			private sealed class DisposeAsyncSingleReferenceTokenSuccessor : ICoreOwnerTokenFactorySuccessor<ICoreOwnerToken>, ICoreOwnerTokenFactorySuccessor
				{
				#region Fields
				private readonly ICoreOwnerTokenFactoryAdapter _adapter;
				private readonly IAsyncDisposable _reference;
				#endregion

				#region Constructors
				/// <summary>
				/// Initializes the successor with adapter and reference.
				/// </summary>
				internal DisposeAsyncSingleReferenceTokenSuccessor(ICoreOwnerTokenFactoryAdapter adapter, IAsyncDisposable reference)
					{
					_adapter = adapter;
					_reference = reference;
					}
				#endregion

				#region Methods
				public ICoreOwnerToken Create()
					{
					// Null was excluded by the selector, so the adapter always gets a non-null
					// async reference here.
					return _adapter.CreateAsyncDisposeToken(_reference);
					}
				#endregion
				}

			/// <summary>
			/// Generic variant of the async single-reference dispose successor.
			/// </summary>
			private sealed class DisposeAsyncSingleReferenceTokenSuccessor<TInstance> : ICoreOwnerTokenFactorySuccessor<ICoreOwnerToken<TInstance>>, ICoreOwnerTokenFactorySuccessor
				{
				#region Fields
				private readonly ICoreOwnerTokenFactoryAdapter _adapter;
				private readonly TInstance _instance;
				private readonly IAsyncDisposable _reference;
				#endregion

				#region Constructors
				/// <summary>
				/// Initializes the successor with adapter, instance, and reference.
				/// </summary>
				internal DisposeAsyncSingleReferenceTokenSuccessor(ICoreOwnerTokenFactoryAdapter adapter, TInstance instance, IAsyncDisposable reference)
					{
					_adapter = adapter;
					_instance = instance;
					_reference = reference;
					}
				#endregion

				#region Methods

				public ICoreOwnerToken<TInstance> Create()
					{
					return _adapter.CreateAsyncDisposeToken(_instance, _reference);
					}

				ICoreOwnerToken ICoreOwnerTokenFactorySuccessor.Create() =>
					Create();

				#endregion
				}

			/// <summary>
			/// Successor for async multi-reference dispose tokens (non-generic TInstance).
			/// </summary>
			private sealed class DisposeAsyncMultiReferenceTokenSuccessor : ICoreOwnerTokenFactorySuccessor<ICoreOwnerToken>, ICoreOwnerTokenFactorySuccessor
				{
				#region Fields
				private readonly ICoreOwnerTokenFactoryAdapter _adapter;
				private readonly IReadOnlyList<IAsyncDisposable> _references;
				#endregion

				#region Constructors
				/// <summary>
				/// Initializes the successor with adapter and references.
				/// </summary>
				internal DisposeAsyncMultiReferenceTokenSuccessor(ICoreOwnerTokenFactoryAdapter adapter, IReadOnlyList<IAsyncDisposable> references)
					{
					_adapter = adapter;
					_references = references;
					}
				#endregion

				#region Methods
				public ICoreOwnerToken Create()
					{
					return _adapter.CreateAsyncDisposeToken(_references);
					}
				#endregion
				}

			/// <summary>
			/// Generic variant of the async multi-reference dispose successor.
			/// </summary>
			private sealed class DisposeAsyncMultiReferenceTokenSuccessor<TInstance> : ICoreOwnerTokenFactorySuccessor<ICoreOwnerToken<TInstance>>, ICoreOwnerTokenFactorySuccessor
				{
				#region Fields
				private readonly ICoreOwnerTokenFactoryAdapter _adapter;
				private readonly TInstance _instance;
				private readonly IReadOnlyList<IAsyncDisposable> _references;
				#endregion

				#region Constructors
				/// <summary>
				/// Initializes the successor with adapter, instance, and references.
				/// </summary>
				internal DisposeAsyncMultiReferenceTokenSuccessor(ICoreOwnerTokenFactoryAdapter adapter, TInstance instance, IReadOnlyList<IAsyncDisposable> references)
					{
					_adapter = adapter;
					_instance = instance;
					_references = references;
					}
				#endregion

				#region Methods

				public ICoreOwnerToken<TInstance> Create()
					{
					return _adapter.CreateAsyncDisposeToken(_instance, _references);
					}

				ICoreOwnerToken ICoreOwnerTokenFactorySuccessor.Create() =>
					Create();

				#endregion
				}

			/// <summary>
			/// Successor for dummy tokens scoped to a generic instance.
			/// </summary>
			private sealed class DummyTokenSuccessor<TInstance> : ICoreOwnerTokenFactorySuccessor<ICoreOwnerToken<TInstance>>, ICoreOwnerTokenFactorySuccessor
				{
				#region Fields
				private readonly ICoreOwnerTokenFactoryAdapter _adapter;
				private readonly TInstance _instance;
				#endregion

				#region Constructors
				/// <summary>
				/// Initializes the successor with adapter and instance.
				/// </summary>
				internal DummyTokenSuccessor(ICoreOwnerTokenFactoryAdapter adapter, TInstance instance)
					{
					_adapter = adapter;
					_instance = instance;
					}
				#endregion

				#region Methods

				/// <summary>
				/// Used both for an explicit dummy request and as the fallback when a dispose
				/// overload gets null.
				/// </summary>
				public ICoreOwnerToken<TInstance> Create() =>
				    _adapter.CreateDummyToken(_instance);

				ICoreOwnerToken ICoreOwnerTokenFactorySuccessor.Create() =>
					Create();

				#endregion
				}
			#endregion

			#region Relay
			#region Instance
			/// <summary>
			/// State holder after selecting a relay token type and providing generic TInstance.
			/// Offers typed/untyped callback options, optional key for keyed relays.
			/// </summary>
			private sealed class RelayTokenInstanceCallbackSelector<TInstance> : ICoreOwnerTokenFactoryRelayInstanceCallbackSelector<TInstance>, ICoreOwnerTokenFactoryRelayCallbackSelector<ICoreOwnerToken<TInstance>, Action, Func<Task>, Func<ValueTask>>, ICoreOwnerTokenFactoryRelayCallbackSelector<ICoreOwnerToken<TInstance>, Action<TInstance>, Func<TInstance, Task>, Func<TInstance, ValueTask>>
				{
				#region Fields
				private readonly ICoreOwnerTokenFactoryAdapter _adapter;
				private readonly TInstance _instance;
				#endregion

				#region Constructors
				/// <summary>
				/// Initializes the instance-aware relay selector with adapter and instance.
				/// </summary>
				internal RelayTokenInstanceCallbackSelector(ICoreOwnerTokenFactoryAdapter adapter, TInstance instance)
					{
					_adapter = adapter;
					_instance = instance;
					}
				#endregion

				#region Methods

				/// <summary>
				/// Adding a key after the instance lands in the same key-plus-instance state as the
				/// direct route, so the order of WithKey and WithInstance does not matter.
				/// </summary>
				ICoreOwnerTokenFactoryRelayKeyCallbackSelector<TKey, TInstance> ICoreOwnerTokenFactoryRelayInstanceCallbackSelector<TInstance>.WithKey<TKey>(TKey key) =>
				    new RelayTokenKeyCallbackSelector<TKey, TInstance>(_adapter, key, _instance);

				ICoreOwnerTokenFactorySuccessor<ICoreOwnerToken<TInstance>> ICoreOwnerTokenFactoryRelayCallbackSelector<ICoreOwnerToken<TInstance>, Action, Func<Task>, Func<ValueTask>>.Call(Action callback)
					{
					// Null callbacks are rejected here so the successor's Create never has to
					// match a null delegate, which would otherwise reach the default case and fail
					// on GetType.
					if (callback is null)
						throw new ArgumentNullException(nameof(callback));
					return new RelayTokenInstanceSuccessor<TInstance>(_adapter, _instance, callback);
					}

				ICoreOwnerTokenFactorySuccessor<ICoreOwnerToken<TInstance>> ICoreOwnerTokenFactoryRelayCallbackSelector<ICoreOwnerToken<TInstance>, Action, Func<Task>, Func<ValueTask>>.CallAsync(Func<Task> callback)
					{
					if (callback is null)
						throw new ArgumentNullException(nameof(callback));
					return new RelayTokenInstanceSuccessor<TInstance>(_adapter, _instance, callback);
					}

				ICoreOwnerTokenFactorySuccessor<ICoreOwnerToken<TInstance>> ICoreOwnerTokenFactoryRelayCallbackSelector<ICoreOwnerToken<TInstance>, Action, Func<Task>, Func<ValueTask>>.CallAsync(Func<ValueTask> callback)
					{
					if (callback is null)
						throw new ArgumentNullException(nameof(callback));
					return new RelayTokenInstanceSuccessor<TInstance>(_adapter, _instance, callback);
					}

				ICoreOwnerTokenFactorySuccessor<ICoreOwnerToken<TInstance>> ICoreOwnerTokenFactoryRelayCallbackSelector<ICoreOwnerToken<TInstance>, Action<TInstance>, Func<TInstance, Task>, Func<TInstance, ValueTask>>.Call(Action<TInstance> callback)
					{
					if (callback is null)
						throw new ArgumentNullException(nameof(callback));
					return new RelayTokenInstanceSuccessor<TInstance>(_adapter, _instance, callback);
					}

				ICoreOwnerTokenFactorySuccessor<ICoreOwnerToken<TInstance>> ICoreOwnerTokenFactoryRelayCallbackSelector<ICoreOwnerToken<TInstance>, Action<TInstance>, Func<TInstance, Task>, Func<TInstance, ValueTask>>.CallAsync(Func<TInstance, Task> callback)
					{
					if (callback is null)
						throw new ArgumentNullException(nameof(callback));
					return new RelayTokenInstanceSuccessor<TInstance>(_adapter, _instance, callback);
					}

				ICoreOwnerTokenFactorySuccessor<ICoreOwnerToken<TInstance>> ICoreOwnerTokenFactoryRelayCallbackSelector<ICoreOwnerToken<TInstance>, Action<TInstance>, Func<TInstance, Task>, Func<TInstance, ValueTask>>.CallAsync(Func<TInstance, ValueTask> callback)
					{
					if (callback is null)
						throw new ArgumentNullException(nameof(callback));
					return new RelayTokenInstanceSuccessor<TInstance>(_adapter, _instance, callback);
					}
				#endregion
				}

			/// <summary>
			/// State holder for relays whose instance class is exposed through an interface type.
			/// </summary>
			private sealed class RelayTokenInstanceCallbackSelector<TInstanceClass, TInstanceInterface> : ICoreOwnerTokenFactoryRelayInstanceCallbackSelector<TInstanceClass, TInstanceInterface>, ICoreOwnerTokenFactoryRelayCallbackSelector<ICoreOwnerToken<TInstanceInterface>, Action, Func<Task>, Func<ValueTask>>, ICoreOwnerTokenFactoryRelayCallbackSelector<ICoreOwnerToken<TInstanceInterface>, Action<TInstanceClass>, Func<TInstanceClass, Task>, Func<TInstanceClass, ValueTask>> where TInstanceClass : TInstanceInterface
				{
				#region Fields
				private readonly ICoreOwnerTokenFactoryAdapter _adapter;
				private readonly TInstanceClass _instance;
				#endregion

				#region Constructors
				/// <summary>
				/// Initializes the instance-based relay selector.
				/// </summary>
				internal RelayTokenInstanceCallbackSelector(ICoreOwnerTokenFactoryAdapter adapter, TInstanceClass instance)
					{
					_adapter = adapter;
					_instance = instance;
					}
				#endregion

				#region Methods

				/// <summary>
				/// Adds an instance-free callback to the token and returns a successor for complete the selection process.
				/// </summary>
				/// <param name="callback">The action to invoke when the relay is executed.</param>
				/// <returns>A state holder for further configuration or finalization.</returns>
				/// <exception cref="ArgumentNullException">
				/// Thrown when <paramref name="callback"/> is <see langword="null"/>.
				/// </exception>
				ICoreOwnerTokenFactorySuccessor<ICoreOwnerToken<TInstanceInterface>> ICoreOwnerTokenFactoryRelayCallbackSelector<ICoreOwnerToken<TInstanceInterface>, Action, Func<Task>, Func<ValueTask>>.Call(Action callback)
					{
					// The parameterless callback is stored with the instance so the resulting
					// token is still typed by TInstanceInterface.
					if (callback is null)
						throw new ArgumentNullException(nameof(callback));
					return new RelayTokenInstanceSuccessor<TInstanceClass, TInstanceInterface>(_adapter, _instance, callback);
					}

				/// <summary>
				/// Adds an instance-free relay with an asynchronous callback without a return value to the token.
				/// </summary>
				/// <param name="callback">The asynchronous action to invoke when the relay is executed.</param>
				/// <returns>A successor for complete the selection process.</returns>
				/// <exception cref="ArgumentNullException">
				/// Thrown when <paramref name="callback"/> is <see langword="null"/>.
				/// </exception>
				ICoreOwnerTokenFactorySuccessor<ICoreOwnerToken<TInstanceInterface>> ICoreOwnerTokenFactoryRelayCallbackSelector<ICoreOwnerToken<TInstanceInterface>, Action, Func<Task>, Func<ValueTask>>.CallAsync(Func<Task> callback)
					{
					if (callback is null)
						throw new ArgumentNullException(nameof(callback));
					return new RelayTokenInstanceSuccessor<TInstanceClass, TInstanceInterface>(_adapter, _instance, callback);
					}

				/// <summary>
				/// Adds an instance-free relay with a <see cref="ValueTask"/> based asynchronous callback to the token.
				/// </summary>
				/// <param name="callback">The asynchronous action to invoke when the relay is executed.</param>
				/// <returns>A successor for complete the selection process.</returns>
				/// <exception cref="ArgumentNullException">
				/// Thrown when <paramref name="callback"/> is <see langword="null"/>.
				/// </exception>
				ICoreOwnerTokenFactorySuccessor<ICoreOwnerToken<TInstanceInterface>> ICoreOwnerTokenFactoryRelayCallbackSelector<ICoreOwnerToken<TInstanceInterface>, Action, Func<Task>, Func<ValueTask>>.CallAsync(Func<ValueTask> callback)
					{
					if (callback is null)
						throw new ArgumentNullException(nameof(callback));
					return new RelayTokenInstanceSuccessor<TInstanceClass, TInstanceInterface>(_adapter, _instance, callback);
					}

				/// <summary>
				/// Adds a relay with a synchronous callback without a return value to the token.
				/// </summary>
				/// <param name="callback">The synchronous action to invoke when the relay is executed.</param>
				/// <returns>A successor for complete the selection process.</returns>
				/// <exception cref="ArgumentNullException">
				/// Thrown when <paramref name="callback"/> is <see langword="null"/>.
				/// </exception>
				ICoreOwnerTokenFactorySuccessor<ICoreOwnerToken<TInstanceInterface>> ICoreOwnerTokenFactoryRelayCallbackSelector<ICoreOwnerToken<TInstanceInterface>, Action<TInstanceClass>, Func<TInstanceClass, Task>, Func<TInstanceClass, ValueTask>>.Call(Action<TInstanceClass> callback)
					{
					if (callback is null)
						throw new ArgumentNullException(nameof(callback));
					return new RelayTokenInstanceSuccessor<TInstanceClass, TInstanceInterface>(_adapter, _instance, callback);
					}

				/// <summary>
				/// Adds a relay with an asynchronous callback without a return value to the token.
				/// </summary>
				/// <param name="callback">The asynchronous action to invoke when the relay is executed.</param>
				/// <returns>A successor for complete the selection process.</returns>
				/// <exception cref="ArgumentNullException">
				/// Thrown when <paramref name="callback"/> is <see langword="null"/>.
				/// </exception>
				ICoreOwnerTokenFactorySuccessor<ICoreOwnerToken<TInstanceInterface>> ICoreOwnerTokenFactoryRelayCallbackSelector<ICoreOwnerToken<TInstanceInterface>, Action<TInstanceClass>, Func<TInstanceClass, Task>, Func<TInstanceClass, ValueTask>>.CallAsync(Func<TInstanceClass, Task> callback)
					{
					if (callback is null)
						throw new ArgumentNullException(nameof(callback));
					return new RelayTokenInstanceSuccessor<TInstanceClass, TInstanceInterface>(_adapter, _instance, callback);
					}

				/// <summary>
				/// Adds a relay with a <see cref="ValueTask"/> based asynchronous callback to the token.
				/// </summary>
				/// <param name="callback">The asynchronous action to invoke when the relay is executed.</param>
				/// <returns>A successor for complete the selection process.</returns>
				/// <exception cref="ArgumentNullException">
				/// Thrown when <paramref name="callback"/> is <see langword="null"/>.
				/// </exception>
				ICoreOwnerTokenFactorySuccessor<ICoreOwnerToken<TInstanceInterface>> ICoreOwnerTokenFactoryRelayCallbackSelector<ICoreOwnerToken<TInstanceInterface>, Action<TInstanceClass>, Func<TInstanceClass, Task>, Func<TInstanceClass, ValueTask>>.CallAsync(Func<TInstanceClass, ValueTask> callback)
					{
					if (callback is null)
						throw new ArgumentNullException(nameof(callback));
					return new RelayTokenInstanceSuccessor<TInstanceClass, TInstanceInterface>(_adapter, _instance, callback);
					}
				#endregion
				}

			/// <summary>
			/// State holder after selecting a relay token type and providing TKey keyed relays.
			/// Offers typed/untyped callback options, optional instance mutation for keyed relays.
			/// </summary>
			private sealed class RelayTokenKeyCallbackSelector<TKey> :
				ICoreOwnerTokenFactoryRelayKeyCallbackSelector<TKey>,
				ICoreOwnerTokenFactoryRelayCallbackSelector<ICoreOwnerToken, Action<TKey>, Func<TKey, Task>, Func<TKey, ValueTask>>
				{
				#region Fields
				private readonly ICoreOwnerTokenFactoryAdapter _adapter;
				private readonly TKey _key;
				#endregion

				#region Constructors
				/// <summary>
				/// Initializes the key-aware relay selector with adapter and key.
				/// </summary>
				internal RelayTokenKeyCallbackSelector(ICoreOwnerTokenFactoryAdapter adapter, TKey key)
					{
					_adapter = adapter;
					_key = key;
					}
				#endregion

				#region Methods

				/// <summary>
				/// Adding an instance after the key lands in the same state as WithKeyAndInstance.
				/// </summary>
				ICoreOwnerTokenFactoryRelayKeyCallbackSelector<TKey, TInstance> ICoreOwnerTokenFactoryRelayKeyCallbackSelector<TKey>.WithInstance<TInstance>(TInstance instance) =>
				    new RelayTokenKeyCallbackSelector<TKey, TInstance>(_adapter, _key, instance);

				ICoreOwnerTokenFactorySuccessor<ICoreOwnerToken> ICoreOwnerTokenFactoryRelayCallbackSelector<ICoreOwnerToken, Action<TKey>, Func<TKey, Task>, Func<TKey, ValueTask>>.Call(Action<TKey> callback)
					{
					if (callback is null)
						throw new ArgumentNullException(nameof(callback));
					return new RelayTokenKeySuccessor<TKey>(_adapter, _key, callback);
					}

				ICoreOwnerTokenFactorySuccessor<ICoreOwnerToken> ICoreOwnerTokenFactoryRelayCallbackSelector<ICoreOwnerToken, Action<TKey>, Func<TKey, Task>, Func<TKey, ValueTask>>.CallAsync(Func<TKey, Task> callback)
					{
					if (callback is null)
						throw new ArgumentNullException(nameof(callback));
					return new RelayTokenKeySuccessor<TKey>(_adapter, _key, callback);
					}

				ICoreOwnerTokenFactorySuccessor<ICoreOwnerToken> ICoreOwnerTokenFactoryRelayCallbackSelector<ICoreOwnerToken, Action<TKey>, Func<TKey, Task>, Func<TKey, ValueTask>>.CallAsync(Func<TKey, ValueTask> callback)
					{
					if (callback is null)
						throw new ArgumentNullException(nameof(callback));
					return new RelayTokenKeySuccessor<TKey>(_adapter, _key, callback);
					}
				#endregion
				}

			/// <summary>
			/// State holder after selecting a relay token type and providing TKey keyed relays.
			/// Offers typed/untyped callback options for TInstance-dependent callbacks.
			/// </summary>
		private sealed class RelayTokenKeyCallbackSelector<TKey, TInstance> : ICoreOwnerTokenFactoryRelayKeyCallbackSelector<TKey, TInstance>, ICoreOwnerTokenFactoryRelayCallbackSelector<ICoreOwnerToken<TInstance>, Action<TKey>, Func<TKey, Task>, Func<TKey, ValueTask>>, ICoreOwnerTokenFactoryRelayCallbackSelector<ICoreOwnerToken<TInstance>, Action<TKey, TInstance>, Func<TKey, TInstance, Task>, Func<TKey, TInstance, ValueTask>>
				{
				#region Fields
				private readonly ICoreOwnerTokenFactoryAdapter _adapter;
				private readonly TKey _key;
				private readonly TInstance _instance;
				#endregion

				#region Constructors
				/// <summary>
				/// Initializes the full key+instance relay selector.
				/// </summary>
				internal RelayTokenKeyCallbackSelector(ICoreOwnerTokenFactoryAdapter adapter, TKey key, TInstance instance)
					{
					_adapter = adapter;
					_key = key;
					_instance = instance;
					}
				#endregion

				#region Methods

				/// <summary>
				/// Adds a relay keyed relay scoped with a Key only.
				/// </summary>
				/// <param name="callback">The action to invoke when the relay is executed.</param>
				/// <returns>A state holder for further configuration or finalization.</returns>
				/// <exception cref="ArgumentNullException">
				/// Thrown when <paramref name="callback"/> is <see langword="null"/>.
				/// </exception>
				ICoreOwnerTokenFactorySuccessor<ICoreOwnerToken<TInstance>> ICoreOwnerTokenFactoryRelayCallbackSelector<ICoreOwnerToken<TInstance>, Action<TKey>, Func<TKey, Task>, Func<TKey, ValueTask>>.Call(Action<TKey> callback)
					{
					// A key-only callback on a key-plus-instance selector still produces an
					// instance-typed token; only the callback's signature ignores the instance.
					if (callback is null)
						throw new ArgumentNullException(nameof(callback));
					return new RelayTokenKeySuccessor<TKey, TInstance>(_adapter, _key, _instance, callback);
					}

				/// <summary>
				/// Adds a relay keyed relay scoped with a Key only.
				/// </summary>
				/// <param name="callback">The action to invoke when the relay is executed.</param>
				/// <returns>A state holder for further configuration or finalization.</returns>
				/// <exception cref="ArgumentNullException">
				/// Thrown when <paramref name="callback"/> is <see langword="null"/>.
				/// </exception>
				ICoreOwnerTokenFactorySuccessor<ICoreOwnerToken<TInstance>> ICoreOwnerTokenFactoryRelayCallbackSelector<ICoreOwnerToken<TInstance>, Action<TKey>, Func<TKey, Task>, Func<TKey, ValueTask>>.CallAsync(Func<TKey, Task> callback)
					{
					if (callback is null)
						throw new ArgumentNullException(nameof(callback));
					return new RelayTokenKeySuccessor<TKey, TInstance>(_adapter, _key, _instance, callback);
					}

				/// <summary>
				/// Adds a relay keyed relay scoped with a Key only.
				/// </summary>
				/// <param name="callback">The action to invoke when the relay is executed.</param>
				/// <returns>A state holder for further configuration or finalization.</returns>
				/// <exception cref="ArgumentNullException">
				/// Thrown when <paramref name="callback"/> is <see langword="null"/>.
				/// </exception>
				ICoreOwnerTokenFactorySuccessor<ICoreOwnerToken<TInstance>> ICoreOwnerTokenFactoryRelayCallbackSelector<ICoreOwnerToken<TInstance>, Action<TKey>, Func<TKey, Task>, Func<TKey, ValueTask>>.CallAsync(Func<TKey, ValueTask> callback)
					{
					if (callback is null)
						throw new ArgumentNullException(nameof(callback));
					return new RelayTokenKeySuccessor<TKey, TInstance>(_adapter, _key, _instance, callback);
					}

				/// <summary>
				/// Adds a relay keyed relay scoped with instance managed by adapter.
				/// </summary>
				/// <param name="callback">The action to invoke when the relay is executed.</param>
				/// <returns>A state holder for further configuration or finalization.</returns>
				/// <exception cref="ArgumentNullException">
				/// Thrown when <paramref name="callback"/> is <see langword="null"/>.
				/// </exception>
				ICoreOwnerTokenFactorySuccessor<ICoreOwnerToken<TInstance>> ICoreOwnerTokenFactoryRelayCallbackSelector<ICoreOwnerToken<TInstance>, Action<TKey, TInstance>, Func<TKey, TInstance, Task>, Func<TKey, TInstance, ValueTask>>.Call(Action<TKey, TInstance> callback)
					{
					if (callback is null)
						throw new ArgumentNullException(nameof(callback));
					return new RelayTokenKeySuccessor<TKey, TInstance>(_adapter, _key, _instance, callback);
					}

				/// <summary>
				/// Adds a relay keyed relay scoped with instance managed by adapter.
				/// </summary>
				/// <param name="callback">The action to invoke when the relay is executed.</param>
				/// <returns>A state holder for further configuration or finalization.</returns>
				/// <exception cref="ArgumentNullException">
				/// Thrown when <paramref name="callback"/> is <see langword="null"/>.
				/// </exception>
				ICoreOwnerTokenFactorySuccessor<ICoreOwnerToken<TInstance>> ICoreOwnerTokenFactoryRelayCallbackSelector<ICoreOwnerToken<TInstance>, Action<TKey, TInstance>, Func<TKey, TInstance, Task>, Func<TKey, TInstance, ValueTask>>.CallAsync(Func<TKey, TInstance, Task> callback)
					{
					if (callback is null)
						throw new ArgumentNullException(nameof(callback));
					return new RelayTokenKeySuccessor<TKey, TInstance>(_adapter, _key, _instance, callback);
					}

				/// <summary>
				/// Adds a relay keyed relay scoped with instance managed by adapter.
				/// </summary>
				/// <param name="callback">The action to invoke when the relay is executed.</param>
				/// <returns>A state holder for further configuration or finalization.</returns>
				/// <exception cref="ArgumentNullException">
				/// Thrown when <paramref name="callback"/> is <see langword="null"/>.
				/// </exception>
				ICoreOwnerTokenFactorySuccessor<ICoreOwnerToken<TInstance>> ICoreOwnerTokenFactoryRelayCallbackSelector<ICoreOwnerToken<TInstance>, Action<TKey, TInstance>, Func<TKey, TInstance, Task>, Func<TKey, TInstance, ValueTask>>.CallAsync(Func<TKey, TInstance, ValueTask> callback)
					{
					if (callback is null)
						throw new ArgumentNullException(nameof(callback));
					return new RelayTokenKeySuccessor<TKey, TInstance>(_adapter, _key, _instance, callback);
					}
				#endregion
				}

			/// <summary>
			/// Successor for relays without instance or key.
			/// </summary>
			private sealed class RelayTokenSuccessor : ICoreOwnerTokenFactorySuccessor<ICoreOwnerToken>, ICoreOwnerTokenFactorySuccessor
				{
				#region Fields
				private readonly ICoreOwnerTokenFactoryAdapter _adapter;
				private readonly Delegate _callback;
				#endregion

				/// <summary>
				/// The three constructors fix at compile time which delegate kinds can be stored,
				/// which is what lets Create's switch cover every case.
				/// </summary>
				internal RelayTokenSuccessor(ICoreOwnerTokenFactoryAdapter adapter, Action callback)
					{
					_adapter = adapter;
					_callback = callback;
					}

				internal RelayTokenSuccessor(ICoreOwnerTokenFactoryAdapter adapter, Func<Task> callback)
					{
					_adapter = adapter;
					_callback = callback;
					}

				internal RelayTokenSuccessor(ICoreOwnerTokenFactoryAdapter adapter, Func<ValueTask> callback)
					{
					_adapter = adapter;
					_callback = callback;
					}

				#region Methods
				public ICoreOwnerToken Create()
					{
					// The callback is stored as Delegate so one field serves all three
					// constructors; the pattern match restores its concrete type to pick the
					// adapter overload.
					switch (_callback)
						{
						case Action action:
							return _adapter.CreateRelayToken(action);
						case Func<Task> asyncTask:
							return _adapter.CreateRelayToken(asyncTask);
						case Func<ValueTask> asyncValueTask:
							return _adapter.CreateRelayToken(asyncValueTask);
						default:
							// Only reachable if a constructor is added that stores a delegate kind
							// not listed above; every existing constructor stores one of the three
							// handled types.
							throw new CoreTypeNotSupportedException(_callback.GetType());
						}
					}
				#endregion
				}

			/// <summary>
			/// Successor for generic instance relays, dynamically matching TInstanceInterface from callback.
			/// </summary>
			private sealed class RelayTokenInstanceSuccessor<TInstanceClass, TInstanceInterface> : ICoreOwnerTokenFactorySuccessor<ICoreOwnerToken<TInstanceInterface>>, ICoreOwnerTokenFactorySuccessor where TInstanceClass : TInstanceInterface
				{
				#region Fields
				private readonly ICoreOwnerTokenFactoryAdapter _adapter;
				private readonly TInstanceClass _instance;
				private readonly Delegate _callback;
				#endregion

				#region Constructors

				internal RelayTokenInstanceSuccessor(ICoreOwnerTokenFactoryAdapter adapter, TInstanceClass instance, Action<TInstanceClass> callback)
					{
					_adapter = adapter;
					_instance = instance;
					_callback = callback;
					}

				internal RelayTokenInstanceSuccessor(ICoreOwnerTokenFactoryAdapter adapter, TInstanceClass instance, Func<TInstanceClass, Task> callback)
					{
					_adapter = adapter;
					_instance = instance;
					_callback = callback;
					}

				internal RelayTokenInstanceSuccessor(ICoreOwnerTokenFactoryAdapter adapter, TInstanceClass instance, Func<TInstanceClass, ValueTask> callback)
					{
					_adapter = adapter;
					_instance = instance;
					_callback = callback;
					}
				
				internal RelayTokenInstanceSuccessor(ICoreOwnerTokenFactoryAdapter adapter, TInstanceClass instance, Action callback)
					{
					_adapter = adapter;
					_instance = instance;
					_callback = callback;
					}

				internal RelayTokenInstanceSuccessor(ICoreOwnerTokenFactoryAdapter adapter, TInstanceClass instance, Func<Task> callback)
					{
					_adapter = adapter;
					_instance = instance;
					_callback = callback;
					}

				internal RelayTokenInstanceSuccessor(ICoreOwnerTokenFactoryAdapter adapter, TInstanceClass instance, Func<ValueTask> callback)
					{
					_adapter = adapter;
					_instance = instance;
					_callback = callback;
					}
				#endregion

				#region Methods
				public ICoreOwnerToken<TInstanceInterface> Create()
					{
					switch (_callback)
						{
						// Typed cases are tested before the parameterless ones. An
						// Action<TInstanceClass> never matches Action, so the order has no effect
						// on which overload is reached, but a new delegate kind added here must be
						// placed with the same care.
						case Action<TInstanceClass> actionTyped:
							// The explicit type arguments route the class-typed callback to the
							// adapter overload that returns a token typed by the interface;
							// inference alone could not choose TInstanceInterface here.
							return _adapter.CreateRelayToken<TInstanceInterface, TInstanceClass>(_instance, actionTyped);
						case Func<TInstanceClass, Task> asyncTaskTyped:
							return _adapter.CreateRelayToken<TInstanceInterface, TInstanceClass>(_instance, asyncTaskTyped);
						case Func<TInstanceClass, ValueTask> asyncValueTaskTyped:
							return _adapter.CreateRelayToken<TInstanceInterface, TInstanceClass>(_instance, asyncValueTaskTyped);
						case Action action:
							// The parameterless callback is bound to the instance only for the
							// token's type; the callback itself never receives the instance.
							return _adapter.CreateRelayToken<TInstanceInterface>(_instance, action);
						case Func<Task> asyncTask:
							return _adapter.CreateRelayToken<TInstanceInterface>(_instance, asyncTask);
						case Func<ValueTask> asyncValueTask:
							return _adapter.CreateRelayToken<TInstanceInterface>(_instance, asyncValueTask);
						default:
							// Unreachable with the six constructors shown; it guards against a new
							// constructor whose delegate kind is not matched here.
							throw new CoreTypeNotSupportedException(_callback.GetType());
						}
					}

				ICoreOwnerToken ICoreOwnerTokenFactorySuccessor.Create() =>
					Create();

				#endregion
				}

			/// <summary>
			/// Successor for generic instance relays.
			/// </summary>
		private sealed class RelayTokenInstanceSuccessor<TInstance> : ICoreOwnerTokenFactorySuccessor<ICoreOwnerToken<TInstance>>, ICoreOwnerTokenFactorySuccessor
				{
				#region Fields
				private readonly ICoreOwnerTokenFactoryAdapter _adapter;
				private readonly TInstance _instance;
				private readonly Delegate _callback;
				#endregion

				#region Constructors
				/// <summary>
				/// Initializes the successor with adapter, instance, and callback.
				/// </summary>
				internal RelayTokenInstanceSuccessor(ICoreOwnerTokenFactoryAdapter adapter, TInstance instance, Action<TInstance> callback)
					{
					_adapter = adapter;
					_instance = instance;
					_callback = callback;
					}
				
				internal RelayTokenInstanceSuccessor(ICoreOwnerTokenFactoryAdapter adapter, TInstance instance, Func<TInstance, Task> callback)
					{
					_adapter = adapter;
					_instance = instance;
					_callback = callback;
					}

				internal RelayTokenInstanceSuccessor(ICoreOwnerTokenFactoryAdapter adapter, TInstance instance, Func<TInstance, ValueTask> callback)
					{
					_adapter = adapter;
					_instance = instance;
					_callback = callback;
					}

				internal RelayTokenInstanceSuccessor(ICoreOwnerTokenFactoryAdapter adapter, TInstance instance, Action callback)
					{
					_adapter = adapter;
					_instance = instance;
					_callback = callback;
					}

				internal RelayTokenInstanceSuccessor(ICoreOwnerTokenFactoryAdapter adapter, TInstance instance, Func<Task> callback)
					{
					_adapter = adapter;
					_instance = instance;
					_callback = callback;
					}

				internal RelayTokenInstanceSuccessor(ICoreOwnerTokenFactoryAdapter adapter, TInstance instance, Func<ValueTask> callback)
					{
					_adapter = adapter;
					_instance = instance;
					_callback = callback;
					}
				#endregion

				#region Methods

				public ICoreOwnerToken<TInstance> Create()
					{
					switch (_callback)
						{
						// Same dispatch as the interface-typed successor, but the token type
						// equals the instance type, so no explicit type arguments are needed.
						case Action<TInstance> actionTyped:
							return _adapter.CreateRelayToken(_instance, actionTyped);
						case Func<TInstance, Task> asyncTaskTyped:
							return _adapter.CreateRelayToken(_instance, asyncTaskTyped);
						case Func<TInstance, ValueTask> asyncValueTaskTyped:
							return _adapter.CreateRelayToken(_instance, asyncValueTaskTyped);
						case Action action:
							return _adapter.CreateRelayToken(_instance, action);
						case Func<Task> asyncTask:
							return _adapter.CreateRelayToken(_instance, asyncTask);
						case Func<ValueTask> asyncValueTask:
							return _adapter.CreateRelayToken(_instance, asyncValueTask);
						default:
							// Unreachable with the six constructors shown; a new delegate kind
							// needs both a constructor and a case here.
							throw new CoreTypeNotSupportedException(_callback.GetType());
						}
					}

				ICoreOwnerToken ICoreOwnerTokenFactorySuccessor.Create() =>
					Create();

				#endregion
				}

			/// <summary>
			/// Successor for untyped key relays (Key only).
			/// </summary>
			private sealed class RelayTokenKeySuccessor<TKey> : ICoreOwnerTokenFactorySuccessor<ICoreOwnerToken>, ICoreOwnerTokenFactorySuccessor
				{
				#region Fields
				private readonly ICoreOwnerTokenFactoryAdapter _adapter;
				private readonly TKey _key;
				private readonly Delegate _callback;
				#endregion

				internal RelayTokenKeySuccessor(ICoreOwnerTokenFactoryAdapter adapter, TKey key, Action<TKey> callback)
					{
					_adapter = adapter;
					_key = key;
					_callback = callback;
					}

				internal RelayTokenKeySuccessor(ICoreOwnerTokenFactoryAdapter adapter, TKey key, Func<TKey, Task> callback)
					{
					_adapter = adapter;
					_key = key;
					_callback = callback;
					}

				internal RelayTokenKeySuccessor(ICoreOwnerTokenFactoryAdapter adapter, TKey key, Func<TKey, ValueTask> callback)
					{
					_adapter = adapter;
					_key = key;
					_callback = callback;
					}

				#region Methods
				public ICoreOwnerToken Create()
					{
					// Recovers the concrete key callback type from the shared Delegate field to
					// pick the matching adapter overload.
					switch (_callback)
						{
						case Action<TKey> action:
							return _adapter.CreateRelayToken(_key, action);
						case Func<TKey, Task> asyncTask:
							return _adapter.CreateRelayToken(_key, asyncTask);
						case Func<TKey, ValueTask> asyncValueTask:
							return _adapter.CreateRelayToken(_key, asyncValueTask);
						default:
							// Unreachable with the three constructors shown; a new delegate kind
							// needs a matching case here.
							throw new CoreTypeNotSupportedException(_callback.GetType());
						}
					}
				#endregion
				}

			/// <summary>
			/// Successor for full key+generic instance relays.
			/// </summary>
		private sealed class RelayTokenKeySuccessor<TKey, TInstance> : ICoreOwnerTokenFactorySuccessor<ICoreOwnerToken<TInstance>>, ICoreOwnerTokenFactorySuccessor
				{
				#region Fields
				private readonly ICoreOwnerTokenFactoryAdapter _adapter;
				private readonly TKey _key;
				private readonly TInstance _instance;
				private readonly Delegate _callback;
				#endregion

				#region Constructors
				/// <summary>
				/// Initializes the successor with adapter, key, instance, and callback.
				/// </summary>
				internal RelayTokenKeySuccessor(ICoreOwnerTokenFactoryAdapter adapter, TKey key, TInstance instance, Action<TKey, TInstance> callback)
					{
					_adapter = adapter;
					_key = key;
					_instance = instance;
					_callback = callback;
					}

				internal RelayTokenKeySuccessor(ICoreOwnerTokenFactoryAdapter adapter, TKey key, TInstance instance, Func<TKey, TInstance, Task> callback)
					{
					_adapter = adapter;
					_key = key;
					_instance = instance;
					_callback = callback;
					}

				internal RelayTokenKeySuccessor(ICoreOwnerTokenFactoryAdapter adapter, TKey key, TInstance instance, Func<TKey, TInstance, ValueTask> callback)
					{
					_adapter = adapter;
					_key = key;
					_instance = instance;
					_callback = callback;
					}

				internal RelayTokenKeySuccessor(ICoreOwnerTokenFactoryAdapter adapter, TKey key, TInstance instance, Action<TKey> callback)
					{
					_adapter = adapter;
					_key = key;
					_instance = instance;
					_callback = callback;
					}

				internal RelayTokenKeySuccessor(ICoreOwnerTokenFactoryAdapter adapter, TKey key, TInstance instance, Func<TKey, Task> callback)
					{
					_adapter = adapter;
					_key = key;
					_instance = instance;
					_callback = callback;
					}

				internal RelayTokenKeySuccessor(ICoreOwnerTokenFactoryAdapter adapter, TKey key, TInstance instance, Func<TKey, ValueTask> callback)
					{
					_adapter = adapter;
					_key = key;
					_instance = instance;
					_callback = callback;
					}
				#endregion

				#region Methods
				public ICoreOwnerToken<TInstance> Create()
					{
					// Recovers the concrete callback type from the shared Delegate field;
					// key-plus-instance callbacks and key-only callbacks are both stored here.
					switch (_callback)
						{
						// The typed two-argument delegate cases come before the key-only ones; the
						// delegate types differ, so at most one case matches and the order only
						// keeps the typed path read first.
						case Action<TKey, TInstance> action:
							return _adapter.CreateRelayToken(_key, _instance, action);
						case Func<TKey, TInstance, Task> asyncTask:
							return _adapter.CreateRelayToken(_key, _instance, asyncTask);
						case Func<TKey, TInstance, ValueTask> asyncValueTask:
							return _adapter.CreateRelayToken(_key, _instance, asyncValueTask);
						// The key-only callback still yields an instance-bound token: the adapter
						// receives the instance alongside the key, but the callback is invoked
						// with the key alone.
						case Action<TKey> action:
							return _adapter.CreateRelayToken(_key, _instance, action);
						case Func<TKey, Task> asyncTask:
							return _adapter.CreateRelayToken(_key, _instance, asyncTask);
						case Func<TKey, ValueTask> asyncValueTask:
							return _adapter.CreateRelayToken(_key, _instance, asyncValueTask);
						default:
							// Unreachable with the six constructors shown; a new delegate kind
							// needs a matching case here.
							throw new CoreTypeNotSupportedException(_callback.GetType());
						}
					}

				ICoreOwnerToken ICoreOwnerTokenFactorySuccessor.Create() =>
					Create();

				#endregion
				}
			#endregion
			#endregion
			}
		#endregion
	}
