/*
 * Reads and writes the length prefix placed before a serialized payload, on streams or on byte
 * queues, for one representation with a fixed prefix size.
 */
namespace quatelor.Framework.Components;

using quatelor.Framework.Models;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

public interface ICoreSerializerLengthPrefixProcessor
{
    CoreSerializerRepresentation Representation { get; }
    int SizeOfLengthPrefix { get; }

    (bool Success, long Length) ReadLength(Stream stream);
    (bool Success, long Length) ReadLength(ICoreQueueOutput<byte> queue);
    /// <summary>
    /// Each read reports success separately from the length, so callers must check the flag before
    /// using Length.
    /// </summary>
    Task<(bool Success, long Length)> ReadLengthAsync(Stream stream, CancellationToken cancellationToken);
    int WriteLength(Stream stream, long length);
    int WriteLength(ICoreQueueInput<byte> queue, long length);
    Task<int> WriteLengthAsync(Stream stream, long length, CancellationToken cancellationToken);
}
