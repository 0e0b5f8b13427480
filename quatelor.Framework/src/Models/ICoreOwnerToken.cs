using System;
using System.Threading.Tasks;

namespace quatelor.Framework.Models
{
	/// <summary>
	/// <para>
	/// Represents the basic functionality of an owner token which assists in tracking and automatic (or manual) disposal of an object.
	/// </para>
	/// </summary>
	public interface ICoreOwnerToken : IDisposable, IAsyncDisposable
	{
		/// <summary>
		/// Stops the finalizer from disposing the tracked object, so that ownership passes to the
		/// caller.
		/// </summary>
		void SkipDisposeOnFinalize();

		// --- IDisposable implementation.

		void Dispose();

		/// <summary>
		/// suppressExceptions defaults to true, so errors during dispose are swallowed unless the
		/// caller asks otherwise.
		/// </summary>
		void Dispose(NCObject p0 = null, bool suppressExceptions = true);

		// --- IAsyncDisposable implementation.

		ValueTask DisposeAsync();

		/// <summary>
		/// Asynchronous form with the same default of swallowing exceptions.
		/// </summary>
		ValueTask DisposeAsync(NCObject p0 = null, bool suppressExceptions = true);
	}
}
