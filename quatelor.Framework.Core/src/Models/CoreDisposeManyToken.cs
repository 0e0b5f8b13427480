#nullable enable

namespace quatelor.Framework.Models;

internal class CoreDisposeManyToken : CoreOwnerToken {
	private IReadOnlyList<IDisposable>? _toDispose;

	/// <summary>
	/// Initializes a new instance of <see cref="CoreDisposeManyToken"/>.
	/// </summary>
	/// <param name="toDispose">The instances to dispose, in this order.</param>
	internal CoreDisposeManyToken(IReadOnlyList<IDisposable> toDispose) => _toDispose = toDispose;

	/// <summary>
	/// Disposes the list once; without suppression all instances are tried before the failures
	/// are thrown together.
	/// </summary>
	protected override void Dispose(bool suppressExceptions) {
		if (Interlocked.Exchange(ref _toDispose, null) is not IReadOnlyList<IDisposable> disposables) {
			return;
		}

		List<Exception>? exceptions = null;

		for (int i = 0; i < disposables.Count; i++) {
			if (disposables[i] is not IDisposable disposable) {
				continue;
			}

			try {
				if (disposable is ICoreOwnerToken ownerToken) {
					ownerToken.Dispose(null, suppressExceptions);
				} else {
					disposable.Dispose();
				}
			} catch (Exception exception) when (!suppressExceptions) {
				(exceptions ??= new List<Exception>()).Add(exception);
			} catch {
			}
		}

		if (exceptions is not null) {
			throw new AggregateException(exceptions);
		}
	}
}
