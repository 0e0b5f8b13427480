/*
 * Writes and reads base-128 variable-length integers over byte arrays, array segments, spans and
 * streams, and keeps no state between calls. Every write maps the int or long to a 64-bit raw
 * value with FromInt or FromLong, applying ZigZag if asked, and then Encode lays it out seven bits
 * per byte. Every read ends in the span Decode, which reports Success, Incomplete or Malformed,
 * and the stream readers feed it one byte at a time until it stops saying Incomplete. The Convert
 * methods pass the status through Expect, which throws, while the Try methods return (false, 0, 0)
 * instead.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using quatelor.Framework.Enums;
using quatelor.Framework.Exceptions;

namespace quatelor.Framework.Components
{
	/// <summary>
	/// Base-128 variable-length integers: seven bits a byte, lowest group first, the high bit set
	/// on every byte but the last. Default encodes the two's complement bits (a negative int takes
	/// 5 bytes, a negative long 10); ZigZag maps 0, -1, 1, -2 ... to 0, 1, 2, 3 ... first.
	/// </summary>
	public sealed class CoreVarIntHelper : ICoreVarIntHelper
	{
		/// <summary>
		/// A 32-bit value needs ceil(32 / 7) = 5 groups and a 64-bit value needs ceil(64 / 7) = 10,
		/// so no valid encoding is longer than these.
		/// </summary>
		private const int IntMaxLength = 5;
		private const int LongMaxLength = 10;

		/// <summary>
		/// Incomplete covers an empty input and an input that ends while the high bit is still set.
		/// Malformed covers a value that is longer than the type allows.
		/// </summary>
		private enum DecodeStatus { Success, Incomplete, Malformed }

		public int VarIntMaxLength => IntMaxLength;

		public int VarLongMaxLength => LongMaxLength;

		#region Encoding

		/// <summary>
		/// The arithmetic shift value &gt;&gt; 31 is 0 for a non-negative value and all ones for a
		/// negative one. So ZigZag gives -1 -&gt; (-2) ^ (-1) = 1 and 1 -&gt; 2 ^ 0 = 2. The uint
		/// cast zero-extends, so a Default -1 becomes 0xFFFFFFFF (5 bytes) and not 64 set bits.
		/// </summary>
		private static ulong FromInt(int value, eCoreVarIntEncoding encoding)
			=> encoding == eCoreVarIntEncoding.ZigZag ? (uint)((value << 1) ^ (value >> 31)) : (uint)value;

		/// <summary>
		/// A Default cast keeps all 64 bits, so -1 becomes 0xFFFFFFFFFFFFFFFF and takes the full 10
		/// bytes.
		/// </summary>
		private static ulong FromLong(long value, eCoreVarIntEncoding encoding)
			=> encoding == eCoreVarIntEncoding.ZigZag ? (ulong)((value << 1) ^ (value >> 63)) : (ulong)value;

		/// <summary>
		/// ZigZag inverse (raw &gt;&gt; 1) ^ -(raw &amp; 1): raw 3 gives 1 ^ -1 = -2, and raw 2
		/// gives 1 ^ 0 = 1. Default keeps only the low 32 bits.
		/// </summary>
		private static int ToInt(ulong raw, eCoreVarIntEncoding encoding)
			=> encoding == eCoreVarIntEncoding.ZigZag ? (int)((uint)raw >> 1) ^ -(int)((uint)raw & 1) : (int)(uint)raw;

		/// <summary>
		/// Same inverse on 64 bits: raw 1 gives 0 ^ -1 = -1.
		/// </summary>
		private static long ToLong(ulong raw, eCoreVarIntEncoding encoding)
			=> encoding == eCoreVarIntEncoding.ZigZag ? (long)(raw >> 1) ^ -(long)(raw & 1) : (long)raw;

		/// <summary>
		/// The length is counted before anything is written, so a buffer that is too short throws
		/// with nothing changed. Example for raw 300: 300 &gt;&gt; 7 = 2, so the length is 2, and
		/// the bytes written are 0xAC (low seven bits 0x2C plus 0x80) and then 0x02.
		/// </summary>
		private static int Encode(ulong raw, Span<byte> buffer, string argumentName)
		{
			int length = 1;
			// Raw 0 skips the loop and still takes one byte, 0x00.
			for (ulong rest = raw >> 7; rest != 0; rest >>= 7) length++;

			if (buffer.Length < length)
				throw new CoreArgumentValueTooLowException(argumentName, buffer.Length, length);

			int index = 0;
			// The byte cast drops everything above bit 7, leaving one seven-bit group plus the
			// continuation flag.
			for (; raw >= 0x80; raw >>= 7) buffer[index++] = (byte)(raw | 0x80);
			buffer[index++] = (byte)raw;

			return index;
		}

		/// <summary>
		/// Groups are OR-ed in at shifts 0, 7, 14 and so on. bytesRead counts every byte looked at,
		/// including on failure, and an empty buffer yields Incomplete with raw 0 and bytesRead 0.
		/// </summary>
		private static DecodeStatus Decode(ReadOnlySpan<byte> buffer, int maxLength, out ulong raw, out int bytesRead)
		{
			raw = 0;
			bytesRead = 0;
			for (int shift = 0; bytesRead < buffer.Length;)
			{
				byte b = buffer[bytesRead++];
				raw |= (ulong)(b & 0x7F) << shift;
				// On the fifth byte of an int the shift is 28, so only 4 bits are left and b >> 4
				// must be 0: FF FF FF FF 0F decodes to 0xFFFFFFFF, but a last byte of 0x1F is
				// Malformed. On the tenth byte of a long the shift is 63, so only b >> 1 == 0 is
				// allowed.
				if ((b & 0x80) == 0)
					// The last byte of the longest form may only carry the bits that are left.
					return (bytesRead == maxLength) && ((b >> (maxLength == IntMaxLength ? 4 : 1)) != 0) ? DecodeStatus.Malformed : DecodeStatus.Success;
				// A continuation bit on the maxLength-th byte ends decoding at once, so no more
				// than maxLength bytes are ever read and the shift never passes 63.
				if (bytesRead == maxLength)
					return DecodeStatus.Malformed;
				shift += 7;
			}

			return DecodeStatus.Incomplete;
		}

		/// <summary>
		/// Reads byte by byte; a seekable stream goes back to where it was when the value is incomplete.
		/// </summary>
		private static DecodeStatus Decode(Stream stream, int maxLength, out ulong raw, out int bytesRead)
		{
			if (stream is null) throw new ArgumentNullException(nameof(stream));

			// The start position is only used to rewind a seekable stream; for other streams the 0
			// is never read.
			long start = stream.CanSeek ? stream.Position : 0;
			// maxLength bytes are enough: once count reaches maxLength, Decode returns Success or
			// Malformed, never Incomplete, so the loop stops before the buffer could overflow.
			Span<byte> buffer = stackalloc byte[maxLength];
			int count = 0;
			DecodeStatus status;
			do
			{
				int b = stream.ReadByte();
				// At end of stream the bytes gathered so far are decoded once more to get the
				// final status, which is Incomplete: either with no bytes or with a dangling
				// continuation bit.
				if (b < 0)
				{
					status = Decode(buffer[..count], maxLength, out raw, out bytesRead);
					// Only a partial value is rewound, and only on a seekable stream. A malformed
					// value returns from the loop below without rewinding, so its bytes stay read.
					if (count != 0 && stream.CanSeek) stream.Position = start;
					return status;
				}
				buffer[count++] = (byte)b;
				// The whole prefix is decoded again after each byte, which is at most maxLength
				// passes.
				status = Decode(buffer[..count], maxLength, out raw, out bytesRead);
			} while (status == DecodeStatus.Incomplete);

			return status;
		}

		/// <summary>
		/// Async methods cannot have out parameters or keep a stackalloc span across an await, so
		/// the result comes back as a tuple and the buffer is a heap array.
		/// </summary>
		private static async Task<(DecodeStatus Status, ulong Raw, int BytesRead)> DecodeAsync(Stream stream, int maxLength, CancellationToken cancellationToken)
		{
			if (stream is null) throw new ArgumentNullException(nameof(stream));

			long start = stream.CanSeek ? stream.Position : 0;
			byte[] buffer = new byte[maxLength];
			int count = 0;
			while (true)
			{
				// Each read asks for exactly one byte into the next slot; a return of 0 means end
				// of stream.
				if (await stream.ReadAsync(buffer.AsMemory(count, 1), cancellationToken).ConfigureAwait(false) == 0)
				{
					var status = Decode(buffer.AsSpan(0, count), maxLength, out ulong raw, out int bytesRead);
					if (count != 0 && stream.CanSeek) stream.Position = start;
					return (status, raw, bytesRead);
				}
				count++;
				var result = Decode(buffer.AsSpan(0, count), maxLength, out ulong value, out int read);
				if (result != DecodeStatus.Incomplete)
					return (result, value, read);
			}
		}

		/// <summary>
		/// An empty source gives (0, 0); an incomplete or malformed value throws.
		/// </summary>
		private static ulong Expect(DecodeStatus status, ulong raw, int bytesRead)
			=> status == DecodeStatus.Success || bytesRead == 0 && status == DecodeStatus.Incomplete
				? raw
				: throw new InvalidDataException(status == DecodeStatus.Incomplete ? "The variable-length integer is incomplete." : "The variable-length integer is too long.");

		/// <summary>
		/// The null check comes before AsSpan. AsSpan throws ArgumentOutOfRangeException when
		/// offset and count do not fit inside the array.
		/// </summary>
		private static Span<byte> Slice(byte[] buffer, int offset, int count)
			=> (buffer ?? throw new ArgumentNullException(nameof(buffer))).AsSpan(offset, count);

		#endregion
		#region Writing

		/// <summary>
		/// The value is written at buffer[offset] and may use up to count bytes; the return value
		/// is the number of bytes written.
		/// </summary>
		public int ConvertToBase128VarInt(int value, byte[] buffer, int offset, int count, eCoreVarIntEncoding encoding = eCoreVarIntEncoding.Default)
			=> Encode(FromInt(value, encoding), Slice(buffer, offset, count), nameof(count));

		public int ConvertToBase128VarInt(int value, ArraySegment<byte> buffer, eCoreVarIntEncoding encoding = eCoreVarIntEncoding.Default)
			=> Encode(FromInt(value, encoding), buffer.AsSpan(), nameof(buffer));

		public int ConvertToBase128VarInt(int value, Stream stream, eCoreVarIntEncoding encoding = eCoreVarIntEncoding.Default)
			=> Write(FromInt(value, encoding), stream);

		public Task<int> ConvertToBase128VarIntAsync(int value, Stream stream, CancellationToken cancellationToken, eCoreVarIntEncoding encoding = eCoreVarIntEncoding.Default)
			=> WriteAsync(FromInt(value, encoding), stream, cancellationToken);

		public int ConvertToBase128VarLong(long value, byte[] buffer, int offset, int count, eCoreVarIntEncoding encoding = eCoreVarIntEncoding.Default)
			=> Encode(FromLong(value, encoding), Slice(buffer, offset, count), nameof(count));

		public int ConvertToBase128VarLong(long value, ArraySegment<byte> buffer, eCoreVarIntEncoding encoding = eCoreVarIntEncoding.Default)
			=> Encode(FromLong(value, encoding), buffer.AsSpan(), nameof(buffer));

		public int ConvertToBase128VarLong(long value, Stream stream, eCoreVarIntEncoding encoding = eCoreVarIntEncoding.Default)
			=> Write(FromLong(value, encoding), stream);

		public Task<int> ConvertToBase128VarLongAsync(long value, Stream stream, CancellationToken cancellationToken, eCoreVarIntEncoding encoding = eCoreVarIntEncoding.Default)
			=> WriteAsync(FromLong(value, encoding), stream, cancellationToken);

		/// <summary>
		/// A LongMaxLength buffer holds any raw value, so Encode cannot hit its too-short check
		/// here, and the stream gets the whole value in one Write call.
		/// </summary>
		private static int Write(ulong raw, Stream stream)
		{
			if (stream is null) throw new ArgumentNullException(nameof(stream));

			Span<byte> buffer = stackalloc byte[LongMaxLength];
			int length = Encode(raw, buffer, nameof(raw));
			stream.Write(buffer[..length]);

			return length;
		}

		/// <summary>
		/// Same as Write, but with a heap array because the buffer has to live across the await.
		/// </summary>
		private static async Task<int> WriteAsync(ulong raw, Stream stream, CancellationToken cancellationToken)
		{
			if (stream is null) throw new ArgumentNullException(nameof(stream));

			byte[] buffer = new byte[LongMaxLength];
			int length = Encode(raw, buffer, nameof(raw));
			await stream.WriteAsync(buffer.AsMemory(0, length), cancellationToken).ConfigureAwait(false);

			return length;
		}

		#endregion
		#region Reading Int32

		public (int value, int bytesRead) ConvertFromBase128VarInt(byte[] buffer, int offset, int count, eCoreVarIntEncoding encoding = eCoreVarIntEncoding.Default)
			=> ConvertFromBase128VarInt(Slice(buffer, offset, count), encoding);

		public (bool success, int value, int bytesRead) TryConvertFromBase128VarInt(byte[] buffer, int offset, int count, eCoreVarIntEncoding encoding = eCoreVarIntEncoding.Default)
			=> TryConvertFromBase128VarInt(Slice(buffer, offset, count), encoding);

		public (int value, int bytesRead) ConvertFromBase128VarInt(ArraySegment<byte> buffer, eCoreVarIntEncoding encoding = eCoreVarIntEncoding.Default)
			=> ConvertFromBase128VarInt(buffer.AsSpan(), encoding);

		public (bool success, int value, int bytesRead) TryConvertFromBase128VarInt(ArraySegment<byte> buffer, eCoreVarIntEncoding encoding = eCoreVarIntEncoding.Default)
			=> TryConvertFromBase128VarInt(buffer.AsSpan(), encoding);

		/// <summary>
		/// Expect runs before ToInt, so bad input throws before any conversion. An empty span
		/// returns (0, 0).
		/// </summary>
		public (int value, int bytesRead) ConvertFromBase128VarInt(ReadOnlySpan<byte> buffer, eCoreVarIntEncoding encoding = eCoreVarIntEncoding.Default)
		{
			var status = Decode(buffer, IntMaxLength, out ulong raw, out int bytesRead);

			return (ToInt(Expect(status, raw, bytesRead), encoding), bytesRead);
		}

		/// <summary>
		/// Any status other than Success, including an empty span, gives (false, 0, 0).
		/// </summary>
		public (bool success, int value, int bytesRead) TryConvertFromBase128VarInt(ReadOnlySpan<byte> buffer, eCoreVarIntEncoding encoding = eCoreVarIntEncoding.Default)
			=> Decode(buffer, IntMaxLength, out ulong raw, out int bytesRead) == DecodeStatus.Success ? (true, ToInt(raw, encoding), bytesRead) : (false, 0, 0);

		public (int value, int bytesRead) ConvertFromBase128VarInt(Stream stream, eCoreVarIntEncoding encoding = eCoreVarIntEncoding.Default)
		{
			var status = Decode(stream, IntMaxLength, out ulong raw, out int bytesRead);

			// The bytesRead test matters only for an empty stream, since Expect has already thrown
			// for every other failure.
			return (ToInt(Expect(status, raw, bytesRead), encoding), status == DecodeStatus.Success ? bytesRead : 0);
		}

		/// <summary>
		/// After a failure a seekable stream has been rewound over a partial value, but the bytes
		/// of a malformed value stay consumed.
		/// </summary>
		public (bool success, int value, int bytesRead) TryConvertFromBase128VarInt(Stream stream, eCoreVarIntEncoding encoding = eCoreVarIntEncoding.Default)
			=> Decode(stream, IntMaxLength, out ulong raw, out int bytesRead) == DecodeStatus.Success ? (true, ToInt(raw, encoding), bytesRead) : (false, 0, 0);

		public async Task<(int value, int bytesRead)> ConvertFromBase128VarIntAsync(Stream stream, CancellationToken cancellationToken, eCoreVarIntEncoding encoding = eCoreVarIntEncoding.Default)
		{
			var (status, raw, bytesRead) = await DecodeAsync(stream, IntMaxLength, cancellationToken).ConfigureAwait(false);

			return (ToInt(Expect(status, raw, bytesRead), encoding), status == DecodeStatus.Success ? bytesRead : 0);
		}

		public async Task<(bool success, int value, int bytesRead)> TryConvertFromBase128VarIntAsync(Stream stream, CancellationToken cancellationToken, eCoreVarIntEncoding encoding = eCoreVarIntEncoding.Default)
		{
			var (status, raw, bytesRead) = await DecodeAsync(stream, IntMaxLength, cancellationToken).ConfigureAwait(false);

			return status == DecodeStatus.Success ? (true, ToInt(raw, encoding), bytesRead) : (false, 0, 0);
		}

		#endregion
		#region Reading Int64

		public (long value, int bytesRead) ConvertFromBase128VarLong(byte[] buffer, int offset, int count, eCoreVarIntEncoding encoding = eCoreVarIntEncoding.Default)
			=> ConvertFromBase128VarLong(Slice(buffer, offset, count), encoding);

		public (bool success, long value, int bytesRead) TryConvertFromBase128VarLong(byte[] buffer, int offset, int count, eCoreVarIntEncoding encoding = eCoreVarIntEncoding.Default)
			=> TryConvertFromBase128VarLong(Slice(buffer, offset, count), encoding);

		public (long value, int bytesRead) ConvertFromBase128VarLong(ArraySegment<byte> buffer, eCoreVarIntEncoding encoding = eCoreVarIntEncoding.Default)
			=> ConvertFromBase128VarLong(buffer.AsSpan(), encoding);

		public (bool success, long value, int bytesRead) TryConvertFromBase128VarLong(ArraySegment<byte> buffer, eCoreVarIntEncoding encoding = eCoreVarIntEncoding.Default)
			=> TryConvertFromBase128VarLong(buffer.AsSpan(), encoding);

		/// <summary>
		/// Same flow as the Int32 readers, with the 10-byte limit and ToLong.
		/// </summary>
		public (long value, int bytesRead) ConvertFromBase128VarLong(ReadOnlySpan<byte> buffer, eCoreVarIntEncoding encoding = eCoreVarIntEncoding.Default)
		{
			var status = Decode(buffer, LongMaxLength, out ulong raw, out int bytesRead);

			return (ToLong(Expect(status, raw, bytesRead), encoding), bytesRead);
		}

		public (bool success, long value, int bytesRead) TryConvertFromBase128VarLong(ReadOnlySpan<byte> buffer, eCoreVarIntEncoding encoding = eCoreVarIntEncoding.Default)
			=> Decode(buffer, LongMaxLength, out ulong raw, out int bytesRead) == DecodeStatus.Success ? (true, ToLong(raw, encoding), bytesRead) : (false, 0, 0);

		public (long value, int bytesRead) ConvertFromBase128VarLong(Stream stream, eCoreVarIntEncoding encoding = eCoreVarIntEncoding.Default)
		{
			var status = Decode(stream, LongMaxLength, out ulong raw, out int bytesRead);

			return (ToLong(Expect(status, raw, bytesRead), encoding), status == DecodeStatus.Success ? bytesRead : 0);
		}

		public (bool success, long value, int bytesRead) TryConvertFromBase128VarLong(Stream stream, eCoreVarIntEncoding encoding = eCoreVarIntEncoding.Default)
			=> Decode(stream, LongMaxLength, out ulong raw, out int bytesRead) == DecodeStatus.Success ? (true, ToLong(raw, encoding), bytesRead) : (false, 0, 0);

		public async Task<(long value, int bytesRead)> ConvertFromBase128VarLongAsync(Stream stream, CancellationToken cancellationToken, eCoreVarIntEncoding encoding = eCoreVarIntEncoding.Default)
		{
			var (status, raw, bytesRead) = await DecodeAsync(stream, LongMaxLength, cancellationToken).ConfigureAwait(false);

			return (ToLong(Expect(status, raw, bytesRead), encoding), status == DecodeStatus.Success ? bytesRead : 0);
		}

		public async Task<(bool success, long value, int bytesRead)> TryConvertFromBase128VarLongAsync(Stream stream, CancellationToken cancellationToken, eCoreVarIntEncoding encoding = eCoreVarIntEncoding.Default)
		{
			var (status, raw, bytesRead) = await DecodeAsync(stream, LongMaxLength, cancellationToken).ConfigureAwait(false);

			return status == DecodeStatus.Success ? (true, ToLong(raw, encoding), bytesRead) : (false, 0, 0);
		}

		#endregion
	}
}
