using System.IO;
using quatelor.Framework.Enums;

namespace quatelor.Framework.Models;

/// <summary>
/// A reusable view of a section of a seekable base stream.
/// </summary>
public interface ICoreStreamSegment : IDisposable
{
	/// <summary>
	/// Start of the segment in the base stream.
	/// </summary>
	long Offset { get; }

	/// <summary>
	/// Length of the segment; -1 means up to the end of the base stream.
	/// </summary>
	long Length { get; }

	/// <summary>
	/// The segment as a stream.
	/// </summary>
	Stream SegmentStream { get; }

	/// <summary>
	/// Removes the base stream.
	/// </summary>
	void Clear();

	void Set(Stream baseStream, long offset, long length);

	void Set(Stream baseStream, long offset, long length, NCObject? customData, eCoreTriState canRead, eCoreTriState canWrite);

	/// <summary>
	/// Moves the bounds within the current base stream.
	/// </summary>
	void Set(long offset, long length);

	void Set(long offset, long length, NCObject? customData, eCoreTriState canRead, eCoreTriState canWrite);
}
