#nullable enable

namespace quatelor.Framework.Models;

/// <summary>
/// Dummy implementation for <see cref="ICoreOwnerToken"/>, does nothing.
/// </summary>
public sealed class CoreDummyToken : ICoreOwnerToken {
	/// <summary>
	/// Gets the default instance.
	/// </summary>
	public static CoreDummyToken DefaultInstance { get; } = new();

	/// <inheritdoc/>
	private CoreDummyToken() { }

	/// <inheritdoc/>
	public void Dispose() { }

	/// <inheritdoc/>
	public ValueTask DisposeAsync() => default;

	/// <inheritdoc/>
	public void Dispose(NCObject? a = null, bool suppressExceptions = true) { }

	/// <inheritdoc/>
	public ValueTask DisposeAsync(NCObject? a = null, bool suppressExceptions = true) => default;

	/// <inheritdoc/>
	public void SkipDisposeOnFinalize() { }
}
