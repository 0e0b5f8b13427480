/*
 * Declares a hash algorithm wrapper that reports its name and output size in bits. It hashes byte
 * arrays, array segments, streams or text, each with a synchronous form and an async form that
 * takes a CancellationToken.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components;

public interface ICoreHashProcessor
{
	string HashAlgorithmName { get; }
	int HashSizeInBits { get; }
	/// <summary>
	/// A flag that callers can check before asking for a continuous processor.
	/// </summary>
	bool SupportsContinuousProcessor { get; }

	ICoreHashContinuousProcessor CreateContinuousProcessor();

	byte[] ComputeHash(byte[] data);
	byte[] ComputeHash(ArraySegment<byte> data);
	byte[] ComputeHash(Stream stream);
	byte[] ComputeHash(string text, Encoding? encoding = null);

	Task<byte[]> ComputeHashAsync(byte[] data, CancellationToken cancellationToken);
	Task<byte[]> ComputeHashAsync(ArraySegment<byte> data, CancellationToken cancellationToken);
	Task<byte[]> ComputeHashAsync(Stream stream, CancellationToken cancellationToken);
	/// <summary>
	/// The CancellationToken precedes encoding here because optional parameters must come last in
	/// C#.
	/// </summary>
	Task<byte[]> ComputeHashAsync(string text, CancellationToken cancellationToken, Encoding? encoding = null);
}
