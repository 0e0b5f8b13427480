/*
 * Packs integers and Guids into bytes and splits or joins them into halves, and folds byte ranges
 * of any length into smaller outputs of 1, 2, 4, 8 or 16 bytes or an arbitrary length. Folding
 * XORs each source byte into the destination byte whose index equals the source position modulo
 * the destination length. When the source is shorter, it is instead copied and zero-padded.
 * Fixed-width results are built in small per-width byte arrays taken from instance pools created
 * by the constructor. The folding itself accumulates words in arrays rented from the shared
 * ArrayPools. Multi-byte values are written through pointers and read back with BitConverter, so
 * both sides use the machine's native byte order.
 */
using System.Buffers;
using System.Diagnostics;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Helpers;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components;

public sealed class CoreBinaryOperationsHelper : ICoreBinaryOperationsHelper
{
    /// <summary>
    /// One shared zero-length array that Reduce returns for every request of length 0, so callers
    /// all receive the same instance.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly byte[] EmptyResult = Array.Empty<byte>();
    /// <summary>
    /// Rented arrays can be longer than requested and can hold leftover values from earlier
    /// renters. The reduce loops use only the first slots and assign each slot before XORing into
    /// it.
    /// </summary>
    private static readonly ArrayPool<long> SharedArrayPoolInt64 = ArrayPool<long>.Shared;
    private static readonly ArrayPool<int> SharedArrayPoolInt32 = ArrayPool<int>.Shared;
    private static readonly ArrayPool<short> SharedArrayPoolInt16 = ArrayPool<short>.Shared;
    private static readonly ArrayPool<byte> SharedArrayPoolInt8 = ArrayPool<byte>.Shared;

    /// <summary>
    /// Each pool hands out arrays of exactly the width in its name. Every method that takes one
    /// writes all of its bytes before reading, so stale contents from an earlier use never reach a
    /// result.
    /// </summary>
    private readonly ICoreInstancePool<byte[]> _byteArrayPool16;
    private readonly ICoreInstancePool<byte[]> _byteArrayPool8;
    private readonly ICoreInstancePool<byte[]> _byteArrayPool4;
    private readonly ICoreInstancePool<byte[]> _byteArrayPool2;
    private readonly ICoreInstancePool<byte[]> _byteArrayPool1;

    public CoreBinaryOperationsHelper(ICoreInstancePoolFactory instancePoolFactory)
    {
        if (instancePoolFactory == null)
        {
            throw new ArgumentNullException(nameof(instancePoolFactory));
        }

        // The pool capacity is the processor count, so roughly one buffer per core can be kept for
        // reuse.
        _byteArrayPool16 = instancePoolFactory.CreateInstancePool<byte[]>(() => new byte[16], null, Environment.ProcessorCount);
        _byteArrayPool8 = instancePoolFactory.CreateInstancePool<byte[]>(() => new byte[8], null, Environment.ProcessorCount);
        _byteArrayPool4 = instancePoolFactory.CreateInstancePool<byte[]>(() => new byte[4], null, Environment.ProcessorCount);
        _byteArrayPool2 = instancePoolFactory.CreateInstancePool<byte[]>(() => new byte[2], null, Environment.ProcessorCount);
        _byteArrayPool1 = instancePoolFactory.CreateInstancePool<byte[]>(() => new byte[1], null, Environment.ProcessorCount);
    }

    /// <summary>
    /// Copies the raw 16-byte memory of the Guid into the array as two 64-bit stores. The length
    /// check comes before the offset checks, so a 10-byte array fails as too small whatever the
    /// offset. For a 20-byte array the largest allowed offset is 4, and offset 5 throws as too
    /// high.
    /// </summary>
    public unsafe void WriteBytes(Guid value, byte[] array, int offset = 0)
    {
        if (array.Length < 16)
        {
            throw new CoreCollectionTooSmallException(nameof(array));
        }

        if (offset < 0)
        {
            throw new CoreArgumentValueTooLowException(nameof(offset), offset, 0);
        }

        var max = array.Length - 16;
        if (offset > max)
        {
            throw new CoreArgumentValueTooHighException(nameof(offset), offset, max);
        }

        // Pinning keeps the garbage collector from moving the array while it is written through a
        // raw pointer.
        fixed (byte* pArray = array)
        {
            var x = (long*)&value;
            var y = (long*)(pArray + offset);
            *y = *x;
            y[1] = x[1];
        }
    }

    /// <summary>
    /// Stores the long in native byte order, the same order BitConverter.ToInt64 reads. A write
    /// followed by a read at the same offset therefore returns the same value and keeps every byte
    /// in place.
    /// </summary>
    public unsafe void WriteBytes(long value, byte[] array, int offset = 0)
    {
        if (array.Length < 8)
        {
            throw new CoreCollectionTooSmallException(nameof(array));
        }

        if (offset < 0)
        {
            throw new CoreArgumentValueTooLowException(nameof(offset), offset, 0);
        }

        var max = array.Length - 8;
        if (offset > max)
        {
            throw new CoreArgumentValueTooHighException(nameof(offset), offset, max);
        }

        fixed (byte* pArray = array)
        {
            var y = (long*)(pArray + offset);
            *y = value;
        }
    }

    /// <summary>
    /// Same checks as the 64-bit overload with a 4-byte width, so the largest allowed offset is
    /// Length - 4.
    /// </summary>
    public unsafe void WriteBytes(int value, byte[] array, int offset = 0)
    {
        if (array.Length < 4)
        {
            throw new CoreCollectionTooSmallException(nameof(array));
        }

        if (offset < 0)
        {
            throw new CoreArgumentValueTooLowException(nameof(offset), offset, 0);
        }

        var max = array.Length - 4;
        if (offset > max)
        {
            throw new CoreArgumentValueTooHighException(nameof(offset), offset, max);
        }

        fixed (byte* pArray = array)
        {
            var y = (int*)(pArray + offset);
            *y = value;
        }
    }

    /// <summary>
    /// Same checks with a 2-byte width, so the largest allowed offset is Length - 2.
    /// </summary>
    public unsafe void WriteBytes(short value, byte[] array, int offset = 0)
    {
        if (array.Length < 2)
        {
            throw new CoreCollectionTooSmallException(nameof(array));
        }

        if (offset < 0)
        {
            throw new CoreArgumentValueTooLowException(nameof(offset), offset, 0);
        }

        var max = array.Length - 2;
        if (offset > max)
        {
            throw new CoreArgumentValueTooHighException(nameof(offset), offset, max);
        }

        fixed (byte* pArray = array)
        {
            var y = (short*)(pArray + offset);
            *y = value;
        }
    }

    /// <summary>
    /// For example, high 0x12 and low 0x34 give 0x1234. A high byte of 0x80 or more makes the short
    /// negative, since 0xFF34 is cast to -204.
    /// </summary>
    public short Join(byte high, byte low) => (short)((high << 8) | low);

    /// <summary>
    /// The arithmetic shift brings in sign bits, and the 0xFF mask removes them, so -204 splits
    /// back into 0xFF and 0x34.
    /// </summary>
    public (byte high, byte low) Split(short value) =>
        ((byte)((value >> 8) & 0xFF), (byte)(value & 0xFF));

    /// <summary>
    /// The XOR of two bytes lies in 0..255, so Convert.ToByte never overflows. For example, 0x1234
    /// gives 0x12 ^ 0x34 = 0x26.
    /// </summary>
    public byte Reduce(short value)
    {
        var (high, low) = Split(value);

        return Convert.ToByte(high ^ low);
    }

    /// <summary>
    /// Both halves are cast to ushort first so that a negative low half does not sign-extend over
    /// the high bits. For example, high 1 and low -1 give 0x0001FFFF rather than -1.
    /// </summary>
    public int Join(short high, short low) => (ushort)high << 16 | (ushort)low;

    public (short high, short low) Split(int value) =>
        ((short)((value >> 16) & 0xFFFF), (short)(value & 0xFFFF));

    /// <summary>
    /// Both halves are sign-extended to int before the XOR, so the result stays within the short
    /// range and Convert.ToInt16 cannot throw. For example, 0x12345678 gives 0x1234 ^ 0x5678 =
    /// 0x444C.
    /// </summary>
    public short Reduce(int value)
    {
        var (high, low) = Split(value);

        return Convert.ToInt16(high ^ low);
    }

    /// <summary>
    /// The uint casts stop a negative low half from filling the upper 32 bits with ones, the same
    /// reason as in the 16-bit Join.
    /// </summary>
    public long Join(int high, int low) => (long)(uint)high << 32 | (uint)low;

    public (int high, int low) Split(long value) =>
        ((int)((value >> 32) & 0xFFFFFFFF), (int)(value & 0xFFFFFFFF));

    /// <summary>
    /// Folds the two 32-bit halves into one value. For example, 0x0000000100000002 gives 1 ^ 2 = 3.
    /// </summary>
    public int Reduce(long value)
    {
        var (high, low) = Split(value);

        return high ^ low;
    }

    /// <summary>
    /// Places low in bytes 0-7 and high in bytes 8-15, then builds the Guid from that byte array.
    /// The Guid byte-array constructor reads its leading fields little-endian, so on a
    /// little-endian machine Split(Guid) returns the same high and low values.
    /// </summary>
    public Guid Join(long high, long low)
    {
        var bytes = _byteArrayPool16.GetInstance();

        // The finally block returns the buffer to the pool even if the Guid constructor throws.
        try
        {
            WriteBytes(low, bytes);
            WriteBytes(high, bytes, 8);

            return new Guid(bytes);
        }
        finally
        {
            _byteArrayPool16.Recycle(bytes);
        }
    }

    /// <summary>
    /// Dumps the Guid's memory into a pooled buffer and reads bytes 8-15 as high and bytes 0-7 as
    /// low, the reverse of the layout Join uses.
    /// </summary>
    public (long high, long low) Split(Guid value)
    {
        var bytes = _byteArrayPool16.GetInstance();

        try
        {
            WriteBytes(value, bytes);
            var high = BitConverter.ToInt64(bytes, 8);
            var low = BitConverter.ToInt64(bytes, 0);

            return (high, low);
        }
        finally
        {
            _byteArrayPool16.Recycle(bytes);
        }
    }

    /// <summary>
    /// Computes the same two halves as Split(Guid) and returns their XOR, folding 128 bits into 64.
    /// </summary>
    public long Reduce(Guid value)
    {
        var bytes = _byteArrayPool16.GetInstance();

        try
        {
            WriteBytes(value, bytes);
            var high = BitConverter.ToInt64(bytes, 8);
            var low = BitConverter.ToInt64(bytes, 0);

            return high ^ low;
        }
        finally
        {
            _byteArrayPool16.Recycle(bytes);
        }
    }

    /// <summary>
    /// Writes exactly destinationCount bytes into the destination. A zero destinationCount does
    /// nothing, and a shorter source is copied and then zero-padded. Otherwise the source is
    /// XOR-folded. For example, a 3-byte source into 8 bytes copies the 3 bytes and clears the
    /// other 5.
    /// </summary>
    public void Reduce(byte[] source, int sourceOffset, int sourceCount, byte[] destination,
        int destinationOffset, int destinationCount)
    {
        // The source range is checked first, and because of the ?? the destination is checked only
        // when the source is valid, so a source error is the one reported.
        var ex = CoreArrayHelper.CheckCopyToParameters(0, int.MaxValue, source, sourceOffset,
                sourceCount)
            ?? CoreArrayHelper.CheckCopyToParameters(0, int.MaxValue, destination,
                destinationOffset,
                destinationCount);

        if (ex != null)
        {
            throw ex;
        }

        if (destinationCount == 0)
        {
            return;
        }

        // Any case that reaches ReduceInternal therefore has sourceCount >= destinationCount > 0,
        // which its loops depend on.
        if (sourceCount < destinationCount)
        {
            Array.Copy(source, sourceOffset, destination, destinationOffset, sourceCount);
            Array.Clear(destination, destinationOffset + sourceCount,
                destinationCount - sourceCount);

            return;
        }

        ReduceInternal(source, sourceOffset, sourceCount, destination, destinationOffset,
            destinationCount);
    }

    /// <summary>
    /// Allocating variant that returns a new array of the given length. When count is below length,
    /// Array.Copy fills the start and the new array's zeroed tail serves as padding. Otherwise the
    /// range is folded.
    /// </summary>
    public byte[] Reduce(byte[] buffer, int offset, int count, int length)
    {
        if (buffer == null)
        {
            throw new ArgumentNullException(nameof(buffer));
        }

        if (length == 0)
        {
            return EmptyResult;
        }

        // When the whole buffer already has the requested length, the caller gets the same array
        // instance back, not a copy, so later writes to either one affect both.
        if (offset == 0 && count == length && buffer.Length == length)
        {
            return buffer;
        }

        var result = new byte[length];
        if (count < length)
        {
            Array.Copy(buffer, offset, result, 0, count);
        }
        else
        {
            ReduceInternal(buffer, offset, count, result, 0, length);
        }

        return result;
    }

    /// <summary>
    /// Folds the whole buffer into length bytes.
    /// </summary>
    public byte[] Reduce(byte[] buffer, int length)
    {
        if (buffer == null)
        {
            throw new ArgumentNullException(nameof(buffer));
        }

        // ReSharper disable once AssignNullToNotNullAttribute
        return Reduce(buffer, 0, buffer.Length, length);
    }

    /// <summary>
    /// The destination count equals the pooled buffer's 16 bytes, so every byte is overwritten by
    /// the copy-and-clear or by the fold before the Guid is built.
    /// </summary>
    public Guid ReduceTo128Bit(byte[] buffer, int offset, int count)
    {
        var bytes = _byteArrayPool16.GetInstance();

        try
        {
            Reduce(buffer, offset, count, bytes, 0, 16);

            return new Guid(bytes);
        }
        finally
        {
            _byteArrayPool16.Recycle(bytes);
        }
    }

    /// <summary>
    /// Folds the entire array into 16 bytes.
    /// </summary>
    public Guid ReduceTo128Bit(byte[] buffer)
    {
        return ReduceTo128Bit(buffer, 0, buffer.Length);
    }

    /// <summary>
    /// The 8 folded bytes are read back in native order, matching how the fold wrote them.
    /// </summary>
    public long ReduceTo64Bit(byte[] buffer, int offset, int count)
    {
        var bytes = _byteArrayPool8.GetInstance();

        try
        {
            Reduce(buffer, offset, count, bytes, 0, 8);

            return BitConverter.ToInt64(bytes, 0);
        }
        finally
        {
            _byteArrayPool8.Recycle(bytes);
        }
    }

    /// <summary>
    /// Folds the entire array into 8 bytes.
    /// </summary>
    public long ReduceTo64Bit(byte[] buffer)
    {
        return ReduceTo64Bit(buffer, 0, buffer.Length);
    }

    /// <summary>
    /// Same approach as ReduceTo64Bit, using a 4-byte pooled buffer.
    /// </summary>
    public int ReduceTo32Bit(byte[] buffer, int offset, int count)
    {
        var bytes = _byteArrayPool4.GetInstance();

        try
        {
            Reduce(buffer, offset, count, bytes, 0, 4);

            return BitConverter.ToInt32(bytes, 0);
        }
        finally
        {
            _byteArrayPool4.Recycle(bytes);
        }
    }

    /// <summary>
    /// Folds the entire array into 4 bytes.
    /// </summary>
    public int ReduceTo32Bit(byte[] buffer)
    {
        return ReduceTo32Bit(buffer, 0, buffer.Length);
    }

    /// <summary>
    /// Same approach using a 2-byte pooled buffer.
    /// </summary>
    public short ReduceTo16Bit(byte[] buffer, int offset, int count)
    {
        var bytes = _byteArrayPool2.GetInstance();

        try
        {
            Reduce(buffer, offset, count, bytes, 0, 2);

            return BitConverter.ToInt16(bytes, 0);
        }
        finally
        {
            _byteArrayPool2.Recycle(bytes);
        }
    }

    /// <summary>
    /// Folds the entire array into 2 bytes.
    /// </summary>
    public short ReduceTo16Bit(byte[] buffer)
    {
        return ReduceTo16Bit(buffer, 0, buffer.Length);
    }

    /// <summary>
    /// With a 1-byte destination, a non-empty source folds to the XOR of all its bytes, and an
    /// empty source yields 0.
    /// </summary>
    public byte ReduceTo8Bit(byte[] buffer, int offset, int count)
    {
        var bytes = _byteArrayPool1.GetInstance();

        try
        {
            Reduce(buffer, offset, count, bytes, 0, 1);

            return bytes[0];
        }
        finally
        {
            _byteArrayPool1.Recycle(bytes);
        }
    }

    /// <summary>
    /// Folds the entire array into 1 byte.
    /// </summary>
    public byte ReduceTo8Bit(byte[] buffer)
    {
        return ReduceTo8Bit(buffer, 0, buffer.Length);
    }

    /// <summary>
    /// Picks the widest word size that divides both counts; the result is the same bytewise fold
    /// whichever is chosen. For example, 24→16 uses 8-byte words, 12→4 uses 4-byte words, 10→4 uses
    /// 2-byte words and 9→4 falls to single bytes.
    /// </summary>
    private void ReduceInternal(byte[] source, int sourceOffset, int sourceCount, byte[] destination,
        int destinationOffset, int destinationCount)
    {
        if (sourceCount % 8 == 0 && destinationCount % 8 == 0)
        {
            ReduceUsingInt64(source, sourceOffset, sourceCount, destination, destinationOffset,
                destinationCount);

            return;
        }

        if (sourceCount % 4 == 0 && destinationCount % 4 == 0)
        {
            ReduceUsingInt32(source, sourceOffset, sourceCount, destination, destinationOffset,
                destinationCount);

            return;
        }

        if (sourceCount % 2 == 0 && destinationCount % 2 == 0)
        {
            ReduceUsingInt16(source, sourceOffset, sourceCount, destination, destinationOffset,
                destinationCount);

            return;
        }

        ReduceUsingInt8(source, sourceOffset, sourceCount, destination, destinationOffset,
            destinationCount);
    }

    /// <summary>
    /// Treats the destination as destinationCount / 8 slots and XORs the k-th source word into slot
    /// k mod slots. Tracing 24 bytes into 16: slots = 2, word 0 goes to slot 0, word 1 to slot 1,
    /// then word 2 is XORed into slot 0.
    /// </summary>
    private void ReduceUsingInt64(byte[] source, int sourceOffset, int sourceCount,
        byte[] destination, int destinationOffset, int destinationCount)
    {
        var position = -1;
        var length = destinationCount / 8;
        var array = SharedArrayPoolInt64.Rent(length);

        try
        {
            var modified = false;
            var i = sourceCount;
            var j = sourceOffset;

            do
            {
                // Until position first wraps, old equals position and each slot is assigned, which
                // discards stale rented data. After the first wrap, modified stays true and later
                // words are XORed. This relies on sourceCount >= destinationCount so that every
                // slot is assigned once before any XOR.
                var old = ++position;
                position %= length;

                if (!modified && old != position)
                {
                    modified = true;
                }

                // Reads in native order, matching the later WriteBytes, so each byte ends up at
                // its source position modulo destinationCount.
                var next = BitConverter.ToInt64(source, j);

                if (modified)
                {
                    array[position] ^= next;
                }
                else
                {
                    array[position] = next;
                }

                // The loop ends with i exactly at 0 only because ReduceInternal chose this path
                // when sourceCount was a multiple of 8.
                i -= 8;
                j += 8;
            } while (i != 0);

            // Only the first length slots are written out, since the rented array may be longer.
            for (var x = 0; x < length; x++)
            {
                var y = destinationOffset + (x * 8);

                WriteBytes(array[x], destination, y);
            }
        }
        finally
        {
            // The array goes back unclear, so the next renter may see these values; the first-pass
            // assignment above handles that.
            SharedArrayPoolInt64.Return(array);
        }
    }

    /// <summary>
    /// Same fold as ReduceUsingInt64 with 4-byte words and slots = destinationCount / 4.
    /// </summary>
    private void ReduceUsingInt32(byte[] source, int sourceOffset, int sourceCount,
        byte[] destination, int destinationOffset, int destinationCount)
    {
        var position = -1;
        var length = destinationCount / 4;
        var array = SharedArrayPoolInt32.Rent(length);

        try
        {
            var modified = false;
            var i = sourceCount;
            var j = sourceOffset;

            do
            {
                var old = ++position;
                position %= length;

                if (!modified && old != position)
                {
                    modified = true;
                }

                var next = BitConverter.ToInt32(source, j);

                if (modified)
                {
                    array[position] ^= next;
                }
                else
                {
                    array[position] = next;
                }

                i -= 4;
                j += 4;
            } while (i != 0);

            for (var x = 0; x < length; x++)
            {
                var y = destinationOffset + (x * 4);

                WriteBytes(array[x], destination, y);
            }
        }
        finally
        {
            SharedArrayPoolInt32.Return(array);
        }
    }

    /// <summary>
    /// Same fold with 2-byte words and slots = destinationCount / 2.
    /// </summary>
    private void ReduceUsingInt16(byte[] source, int sourceOffset, int sourceCount,
        byte[] destination, int destinationOffset, int destinationCount)
    {
        var position = -1;
        var length = destinationCount / 2;
        var array = SharedArrayPoolInt16.Rent(length);

        try
        {
            var modified = false;
            var i = sourceCount;
            var j = sourceOffset;

            do
            {
                var old = ++position;
                position %= length;

                if (!modified && old != position)
                {
                    modified = true;
                }

                var next = BitConverter.ToInt16(source, j);

                if (modified)
                {
                    array[position] ^= next;
                }
                else
                {
                    array[position] = next;
                }

                i -= 2;
                j += 2;
            } while (i != 0);

            for (var x = 0; x < length; x++)
            {
                var y = destinationOffset + (x * 2);

                WriteBytes(array[x], destination, y);
            }
        }
        finally
        {
            SharedArrayPoolInt16.Return(array);
        }
    }

    /// <summary>
    /// Byte-wise fallback for counts that are not both even. This one is static because it writes
    /// bytes directly instead of calling WriteBytes.
    /// </summary>
    private static void ReduceUsingInt8(byte[] source, int sourceOffset, int sourceCount, byte[] destination,
        int destinationOffset, int destinationCount)
    {
        var position = -1;
        var length = destinationCount;
        var array = SharedArrayPoolInt8.Rent(length);

        try
        {
            var modified = false;
            var i = sourceCount;
            var j = sourceOffset;

            do
            {
                var old = ++position;
                position %= length;

                if (!modified && old != position)
                {
                    modified = true;
                }

                var next = source[j];

                if (modified)
                {
                    array[position] ^= next;
                }
                else
                {
                    array[position] = next;
                }

                --i;
                ++j;
            } while (i != 0);

            for (var x = 0; x < length; x++)
            {
                var y = destinationOffset + x;

                destination[y] = array[x];
            }
        }
        finally
        {
            SharedArrayPoolInt8.Return(array);
        }
    }
}
