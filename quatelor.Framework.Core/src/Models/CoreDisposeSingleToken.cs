#nullable enable

namespace quatelor.Framework.Models;

internal class CoreDisposeSingleToken : CoreOwnerToken {
	private volatile IDisposable? _toDispose;

	/// <summary>
	/// Initializes a new instance of <see cref="CoreDisposeSingleToken"/>.
	/// </summary>
	/// <param name="toDispose">The instances to dispose.</param>
	internal CoreDisposeSingleToken(IDisposable toDispose) => _toDispose = toDispose;

	/// <summary>
	/// Performs the actual dispose operations.
	/// </summary>
	/// <param name="suppressExceptions">Whether exceptions should be supressed, <c>true</c>, or raised, <c>false</c>.</param>
	protected override void Dispose(bool suppressExceptions) {
		// Exchange hands the disposable to one caller only; repeated or concurrent calls see null
		// and return, so it is disposed at most once.
		IDisposable? disposable = Interlocked.Exchange(ref _toDispose, null);
		if (disposable is null) {
			return;
		}

		if (!suppressExceptions) {
			// Nested owner tokens are also told not to suppress.
			if (disposable is ICoreOwnerToken ownerToken) {
				ownerToken.Dispose(null, false);

			} else {
				disposable.Dispose();
			}

			return;
		}

		try {
			disposable.Dispose();

		} catch { }
	}
}
