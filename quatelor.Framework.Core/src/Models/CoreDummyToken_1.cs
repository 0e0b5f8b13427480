#nullable enable

namespace quatelor.Framework.Models;

internal sealed class CoreDummyToken<TInstance> : CoreOwnerToken, ICoreOwnerToken<TInstance> {
	/// <summary>
	/// Initializes a new instance of <see cref="CoreDummyToken{TInstance}"/>.
	/// </summary>
	/// <param name="instance">The instance.</param>
	internal CoreDummyToken(TInstance instance) => Instance = instance;

	/// <summary>
	/// Performs the actual dispose operations.
	/// </summary>
	/// <param name="suppressExceptions">Whether exceptions should be supressed, <c>true</c>, or raised, <c>false</c>.</param>
	protected override void Dispose(bool suppressExceptions) {
		// Nothing else is owned, so disposing only drops the instance reference; the base Dispose
		// is not called.
		Instance = default;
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
