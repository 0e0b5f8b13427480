using quatelor.Framework.Components;
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace quatelor.Framework.Models
{
	/// <summary>
	/// <para>
	/// Represents the basic functionality of a processor of hash digests which assist in continuous hash calculation (i.e. it is possible to duplicate the original stream and to skip that auxiliary stream).
	/// </para>
	/// </summary>
	public interface ICoreHashContinuousProcessor : IDisposable
	{
		#region Properties

		/// <summary>
		/// The processor that accumulates the digest from all writes.
		/// </summary>
		ICoreHashProcessor HashProcessor
		{
			get;
		}

		/// <summary>
		/// The stream that writes are duplicated into alongside hashing.
		/// </summary>
		Stream Stream
		{
			get;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Starts a new digest without producing output.
		/// </summary>
		void Reset();

		// Write wrapper.

		void Write(byte[] buffer, int offset, int count);

		/// <summary>
		/// Every overload feeds the same running digest, so the order of writes changes the result.
		/// </summary>
		void Write(byte[] buffer);

		void Write(ArraySegment<byte> buffer);

		/// <summary>
		/// Reads the source stream from its current position.
		/// </summary>
		void Write(Stream stream);

		/// <summary>
		/// A null encoding leaves the choice of encoding to the implementation.
		/// </summary>
		void Write(string text, Encoding encoding = null);

		// WriteAsync wrapper.

		Task WriteAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken);

		Task WriteAsync(byte[] buffer, CancellationToken cancellationToken);

		Task WriteAsync(ArraySegment<byte> buffer, CancellationToken cancellationToken);

		Task WriteAsync(Stream stream, CancellationToken cancellationToken);

		/// <summary>
		/// encoding comes after the token so that it can stay optional.
		/// </summary>
		Task WriteAsync(string text, CancellationToken cancellationToken, Encoding encoding = null);

		// HashProcessor wrapper.

		byte[] GetHashAndReset();

		#endregion
	}
}
