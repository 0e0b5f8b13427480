#nullable enable

namespace quatelor.Framework.Models;

internal sealed class CoreDisposeSingleToken<TInstance> : CoreDisposeSingleToken, ICoreOwnerToken<TInstance> {
	/// <summary>
	/// Initializes a new instance of <see cref="CoreDisposeSingleToken{TInstance}"/>.
	/// </summary>
	/// <param name="instance">The instance.</param>
	/// <param name="toDispose">The instances to dispose.</param>
	internal CoreDisposeSingleToken(TInstance instance, IDisposable toDispose) : base(toDispose) => Instance = instance;

	/// <summary>
	/// Performs the actual dispose operations.
	/// </summary>
	/// <param name="suppressExceptions">Whether exceptions should be supressed, <c>true</c>, or raised, <c>false</c>.</param>
	protected override void Dispose(bool suppressExceptions) {
		// Cleared before the base disposes, so the reference is dropped even if disposing throws;
		// afterwards Instance and SkipDisposeOnFinalize yield default.
		Instance = default;
		base.Dispose(suppressExceptions);
	}

	/// <inheritdoc/>
	public TInstance SkipDisposeOnFinalize() {
		base.SkipDisposeOnFinalize();

		// Yields default once the token has been disposed.
		return Instance;
	}

	/// <inheritdoc/>
	public TInstance Instance { get; private set; }
}
