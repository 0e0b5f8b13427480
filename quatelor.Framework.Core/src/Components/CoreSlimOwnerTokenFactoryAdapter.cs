/*
 * Adapts each owner-token factory call to a slim token. The call goes to the wrapped adapter
 * unchanged, and the token it returns is wrapped in a TokenSource, on which the slim token is
 * built with id 0. Disposing the slim token or reading its instance goes to that source, which
 * ignores the id and acts on the wrapped owner token, so exactly one owner token backs each slim
 * token. Dummy tokens bypass the adapter. Keyed relay tokens without an instance pass
 * NCObject.Null as the instance and are cast so that they are wrapped untyped.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components;

/// <summary>
/// Builds slim tokens on top of the token adapter: each slim token's source is the owner token the
/// token adapter creates, so a slim token disposes exactly like that token.
/// </summary>
internal sealed class CoreSlimOwnerTokenFactoryAdapter : ICoreSlimOwnerTokenFactoryAdapter
{
	/// <summary>
	/// Creates every owner token that backs a slim token from this factory.
	/// </summary>
	private readonly ICoreOwnerTokenFactoryAdapter _adapter;

	internal CoreSlimOwnerTokenFactoryAdapter(ICoreOwnerTokenFactoryAdapter adapter)
	{
		_adapter = adapter ?? throw new ArgumentNullException(nameof(adapter));
	}

	/// <summary>
	/// The id is fixed at 0 because each source serves a single token and ignores the id it is
	/// given.
	/// </summary>
	private static CoreSlimOwnerToken Slim(ICoreOwnerToken token) => new(new TokenSource(token), 0);

	/// <summary>
	/// The typed source also exposes the owner token's instance through GetInstance.
	/// </summary>
	private static CoreSlimOwnerToken<TInstance> Slim<TInstance>(ICoreOwnerToken<TInstance> token) => new(new TokenSource<TInstance>(token), 0);

	/// <summary>
	/// A default slim token is built without the adapter, so no owner token is created.
	/// </summary>
	public CoreSlimOwnerToken CreateDummyToken() => default;
	/// <summary>
	/// Holds only the instance, with no owner token behind it.
	/// </summary>
	public CoreSlimOwnerToken<TInstance> CreateDummyToken<TInstance>(TInstance instance) => new(instance);
	/// <summary>
	/// Single items and lists are passed on as they are; what happens to them on dispose is up to
	/// the adapter's token.
	/// </summary>
	public CoreSlimOwnerToken CreateDisposeToken(IDisposable toDispose) => Slim(_adapter.CreateDisposeToken(toDispose));
	public CoreSlimOwnerToken CreateAsyncDisposeToken(IAsyncDisposable toDispose) => Slim(_adapter.CreateAsyncDisposeToken(toDispose));
	public CoreSlimOwnerToken CreateDisposeToken(IReadOnlyList<IDisposable> toDispose) => Slim(_adapter.CreateDisposeToken(toDispose));
	public CoreSlimOwnerToken CreateAsyncDisposeToken(IReadOnlyList<IAsyncDisposable> toDispose) => Slim(_adapter.CreateAsyncDisposeToken(toDispose));
	public CoreSlimOwnerToken<TInstance> CreateDisposeToken<TInstance>(TInstance instance, IDisposable toDispose) => Slim(_adapter.CreateDisposeToken(instance, toDispose));
	public CoreSlimOwnerToken<TInstance> CreateAsyncDisposeToken<TInstance>(TInstance instance, IAsyncDisposable toDispose) => Slim(_adapter.CreateAsyncDisposeToken(instance, toDispose));
	public CoreSlimOwnerToken<TInstance> CreateDisposeToken<TInstance>(TInstance instance, IReadOnlyList<IDisposable> toDispose) => Slim(_adapter.CreateDisposeToken(instance, toDispose));
	public CoreSlimOwnerToken<TInstance> CreateAsyncDisposeToken<TInstance>(TInstance instance, IReadOnlyList<IAsyncDisposable> toDispose) => Slim(_adapter.CreateAsyncDisposeToken(instance, toDispose));

	/// <summary>
	/// The Action, Task and ValueTask overloads reach the matching adapter overload, so the
	/// callback keeps its sync or async form.
	/// </summary>
	public CoreSlimOwnerToken CreateRelayToken(Action callback) => Slim(_adapter.CreateRelayToken(callback));
	public CoreSlimOwnerToken CreateRelayToken(Func<Task> callback) => Slim(_adapter.CreateRelayToken(callback));
	public CoreSlimOwnerToken CreateRelayToken(Func<ValueTask> callback) => Slim(_adapter.CreateRelayToken(callback));
	/// <summary>
	/// The WithInstance methods map onto the adapter's CreateRelayToken overloads that take an
	/// instance.
	/// </summary>
	public CoreSlimOwnerToken<TInstance> CreateRelayTokenWithInstance<TInstance>(TInstance instance, Action callback) => Slim(_adapter.CreateRelayToken(instance, callback));
	public CoreSlimOwnerToken<TInstance> CreateRelayTokenWithInstance<TInstance>(TInstance instance, Func<Task> callback) => Slim(_adapter.CreateRelayToken(instance, callback));
	public CoreSlimOwnerToken<TInstance> CreateRelayTokenWithInstance<TInstance>(TInstance instance, Func<ValueTask> callback) => Slim(_adapter.CreateRelayToken(instance, callback));
	public CoreSlimOwnerToken<TInstance> CreateRelayTokenWithInstance<TInstance>(TInstance instance, Action<TInstance> callback) => Slim(_adapter.CreateRelayToken(instance, callback));
	public CoreSlimOwnerToken<TInstance> CreateRelayTokenWithInstance<TInstance>(TInstance instance, Func<TInstance, Task> callback) => Slim(_adapter.CreateRelayToken(instance, callback));
	public CoreSlimOwnerToken<TInstance> CreateRelayTokenWithInstance<TInstance>(TInstance instance, Func<TInstance, ValueTask> callback) => Slim(_adapter.CreateRelayToken(instance, callback));
	/// <summary>
	/// Both type arguments are given explicitly because TInstanceInterface can't be inferred; the
	/// token exposes the instance as the interface type while the callback receives the class type.
	/// </summary>
	public CoreSlimOwnerToken<TInstanceInterface> CreateRelayTokenWithInstance<TInstanceInterface, TInstanceClass>(TInstanceClass instance, Action<TInstanceClass> callback) where TInstanceClass : class, TInstanceInterface => Slim(_adapter.CreateRelayToken<TInstanceInterface, TInstanceClass>(instance, callback));
	public CoreSlimOwnerToken<TInstanceInterface> CreateRelayTokenWithInstance<TInstanceInterface, TInstanceClass>(TInstanceClass instance, Func<TInstanceClass, Task> callback) where TInstanceClass : class, TInstanceInterface => Slim(_adapter.CreateRelayToken<TInstanceInterface, TInstanceClass>(instance, callback));
	public CoreSlimOwnerToken<TInstanceInterface> CreateRelayTokenWithInstance<TInstanceInterface, TInstanceClass>(TInstanceClass instance, Func<TInstanceClass, ValueTask> callback) where TInstanceClass : class, TInstanceInterface => Slim(_adapter.CreateRelayToken<TInstanceInterface, TInstanceClass>(instance, callback));
	/// <summary>
	/// The adapter overload needs an instance, so NCObject.Null fills it; the cast selects the
	/// untyped Slim overload, so that placeholder is never exposed.
	/// </summary>
	public CoreSlimOwnerToken CreateRelayTokenWithKey<TKey>(TKey key, Action<TKey> callback) => Slim((ICoreOwnerToken)_adapter.CreateRelayToken(key, NCObject.Null, callback));
	public CoreSlimOwnerToken CreateRelayTokenWithKey<TKey>(TKey key, Func<TKey, Task> callback) => Slim((ICoreOwnerToken)_adapter.CreateRelayToken(key, NCObject.Null, callback));
	public CoreSlimOwnerToken CreateRelayTokenWithKey<TKey>(TKey key, Func<TKey, ValueTask> callback) => Slim((ICoreOwnerToken)_adapter.CreateRelayToken(key, NCObject.Null, callback));
	public CoreSlimOwnerToken<TInstance> CreateRelayTokenWithKey<TKey, TInstance>(TKey key, TInstance instance, Action<TKey, TInstance> callback) => Slim(_adapter.CreateRelayToken(key, instance, callback));
	public CoreSlimOwnerToken<TInstance> CreateRelayTokenWithKey<TKey, TInstance>(TKey key, TInstance instance, Func<TKey, TInstance, Task> callback) => Slim(_adapter.CreateRelayToken(key, instance, callback));
	public CoreSlimOwnerToken<TInstance> CreateRelayTokenWithKey<TKey, TInstance>(TKey key, TInstance instance, Func<TKey, TInstance, ValueTask> callback) => Slim(_adapter.CreateRelayToken(key, instance, callback));
	/// <summary>
	/// In these overloads the callback receives only the key, while the instance is still kept in
	/// the token.
	/// </summary>
	public CoreSlimOwnerToken<TInstance> CreateRelayTokenWithKey<TKey, TInstance>(TKey key, TInstance instance, Action<TKey> callback) => Slim(_adapter.CreateRelayToken(key, instance, callback));
	public CoreSlimOwnerToken<TInstance> CreateRelayTokenWithKey<TKey, TInstance>(TKey key, TInstance instance, Func<TKey, Task> callback) => Slim(_adapter.CreateRelayToken(key, instance, callback));
	public CoreSlimOwnerToken<TInstance> CreateRelayTokenWithKey<TKey, TInstance>(TKey key, TInstance instance, Func<TKey, ValueTask> callback) => Slim(_adapter.CreateRelayToken(key, instance, callback));

	/// <summary>
	/// Source of one slim token; the token id is not needed because each token has its own source.
	/// </summary>
	private class TokenSource : ICoreOwnerTokenSource
	{
		/// <summary>
		/// The one owner token this source stands for.
		/// </summary>
		private readonly ICoreOwnerToken _token;

		internal TokenSource(ICoreOwnerToken token) => _token = token;

		/// <summary>
		/// The token id is ignored; each call acts on the single wrapped token.
		/// </summary>
		public void Dispose(long token) => _token.Dispose();
		/// <summary>
		/// The async and suppressing variants forward in the same way, passing suppressExceptions
		/// on.
		/// </summary>
		public void Dispose(long token, bool suppressExceptions) => _token.Dispose(null, suppressExceptions);
		public ValueTask DisposeAsync(long token) => _token.DisposeAsync();
		public ValueTask DisposeAsync(long token, bool suppressExceptions) => _token.DisposeAsync(null, suppressExceptions);
	}

	/// <summary>
	/// Keeps a typed reference to the same token, so GetInstance can read Instance without a cast.
	/// </summary>
	private sealed class TokenSource<TInstance> : TokenSource, ICoreOwnerTokenSource<TInstance>
	{
		private readonly ICoreOwnerToken<TInstance> _token;

		internal TokenSource(ICoreOwnerToken<TInstance> token) : base(token) => _token = token;

		public TInstance GetInstance(long token) => _token.Instance;
	}
}
