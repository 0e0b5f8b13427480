#nullable enable

namespace quatelor.Framework.Models;

internal sealed class CoreDisposeManyToken<TInstance> : CoreDisposeManyToken, ICoreOwnerToken<TInstance> {
	/// <summary>
	/// Initializes a new instance of <see cref="CoreDisposeManyToken{TInstance}"/>.
	/// </summary>
	/// <param name="instance">The instance.</param>
	/// <param name="toDispose">The instances to dispose.</param>
	internal CoreDisposeManyToken(TInstance instance, IReadOnlyList<IDisposable> toDispose) : base(toDispose) => Instance = instance;

	/// <summary>
	/// Performs the actual dispose operations.
	/// </summary>
	/// <param name="suppressExceptions">Whether exceptions should be supressed, <c>true</c>, or raised, <c>false</c>.</param>
	protected override void Dispose(bool suppressExceptions) {
		// Cleared before the base disposes the list, so the reference is dropped even if that
		// throws; afterwards Instance and SkipDisposeOnFinalize yield default.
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
