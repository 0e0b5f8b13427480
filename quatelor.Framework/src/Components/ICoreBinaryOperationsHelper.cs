/*
 * Contract for bit-level helpers over a ladder of widths: byte, short, int, long and Guid, which
 * run 8, 16, 32, 64 and 128 bits. WriteBytes puts a value into a byte array. Join and Split move
 * between a value and its two halves, and the Reduce family shrinks a value or a byte range to a
 * narrower size.
 */
using System;

using quatelor.Framework.Components;
using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework.Components
{
  public interface ICoreBinaryOperationsHelper
  {
    /// <summary>
    /// Each overload writes value into array starting at offset, which defaults to 0. The type
    /// fixes how many bytes are involved: a Guid takes 16, a long 8, an int 4 and a short 2.
    /// </summary>
    void WriteBytes(Guid value, byte[] array, int offset = 0);
    void WriteBytes(long value, byte[] array, int offset = 0);
    void WriteBytes(int value, byte[] array, int offset = 0);
    void WriteBytes(short value, byte[] array, int offset = 0);

    /// <summary>
    /// Each Join, Split and Reduce trio pairs a type with the next narrower one. For example,
    /// Join(byte, byte) gives a short, Split(int) gives two shorts, and Reduce(long) returns a
    /// single int.
    /// </summary>
    short Join(byte high, byte low);
    (byte high, byte low) Split(short value);
    byte Reduce(short value);

    int Join(short high, short low);
    (short high, short low) Split(int value);
    short Reduce(int value);

    long Join(int high, int low);
    (int high, int low) Split(long value);
    int Reduce(long value);

    Guid Join(long high, long low);
    (long high, long low) Split(Guid value);
    long Reduce(Guid value);

    /// <summary>
    /// This overload takes sourceCount bytes at sourceOffset and writes destinationCount bytes at
    /// destinationOffset. The two overloads below return a byte[] sized by length, one over a range
    /// and one taking only the buffer.
    /// </summary>
    void Reduce(byte[] source, int sourceOffset, int sourceCount, byte[] destination, int destinationOffset, int destinationCount);
    byte[] Reduce(byte[] buffer, int offset, int count, int length);
    byte[] Reduce(byte[] buffer, int length);

    /// <summary>
    /// Each ReduceToNBit pair turns a byte range (offset, count), or a buffer passed alone, into
    /// one value of 128, 64, 32, 16 or 8 bits.
    /// </summary>
    Guid ReduceTo128Bit(byte[] buffer, int offset, int count);
    Guid ReduceTo128Bit(byte[] buffer);

    long ReduceTo64Bit(byte[] buffer, int offset, int count);
    long ReduceTo64Bit(byte[] buffer);

    int ReduceTo32Bit(byte[] buffer, int offset, int count);
    int ReduceTo32Bit(byte[] buffer);

    short ReduceTo16Bit(byte[] buffer, int offset, int count);
    short ReduceTo16Bit(byte[] buffer);

    byte ReduceTo8Bit(byte[] buffer, int offset, int count);
    byte ReduceTo8Bit(byte[] buffer);
  }
}
