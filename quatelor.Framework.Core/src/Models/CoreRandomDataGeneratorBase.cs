using quatelor.Framework.Exceptions;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace quatelor.Framework.Models
{
    /// <summary>
    /// Base for random generators: subclasses supply raw bytes and a scalar, and this class turns
    /// them into typed values and strings. The shared fixed-size buffers mean an instance is not
    /// thread safe unless a subclass says otherwise.
    /// </summary>
    internal abstract class CoreRandomDataGeneratorBase : ICoreRandomDataGenerator
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private const int CharMapIndexMaskUseSymbols = 0x01;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private const int CharMapIndexMaskDigits = 0x02;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private const int CharMapIndexMaskUpperLetters = 0x04;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private const int CharMapIndexMaskLowerLetters = 0x08;

        /// <summary>
        /// Fifteen immutable char maps, one per non-empty combination of the four flags, stored at
        /// (flag mask - 1).
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly char[][] CharMaps;

        /// <summary>
        /// Reused per call so scalar generation allocates nothing; values read from them are only
        /// valid until the next call on this instance.
        /// </summary>
        private readonly byte[] _buffer1Byte;
        private readonly byte[] _buffer2Byte;
        private readonly byte[] _buffer4Byte;
        private readonly byte[] _buffer8Byte;
        private readonly byte[] _buffer16Byte;

        protected abstract Double GenerateScalar();
        protected abstract Byte[] FillOrGenerateByteSequence(Byte[] buffer);
        protected abstract Byte[] GenerateByteSequence(Int32 numberOfBytes);
        protected abstract void GenerateByteSequence(Byte[] buffer);
        protected abstract void GenerateByteSequence(Byte[] buffer, Int32 offset, Int32 count);

        /// <summary>
        /// Builds maps for indices 0 through 14, because GetCharMapIndex(true, true, true, true)
        /// returns 15 - 1 = 14.
        /// </summary>
        static CoreRandomDataGeneratorBase()
        {
            // Create all immutable char maps
            CharMaps = Enumerable
                .Select(Enumerable.Range(0, GetCharMapIndex(true, true, true, true) + 1),
                        x => CreateCharMap(x).ToArray()).ToArray();
        }

        /// <summary>
        /// Order is fixed: symbols, digits, upper letters, lower letters. Changing it changes which
        /// character a given random index picks.
        /// </summary>
        private static IEnumerable<Char> CreateCharMap(Int32 charMapIndex)
        {
            SplitCharMapIndex(charMapIndex, out var useSymbols, out var useDigits, out var useUpperLetters, out var useLowerLetters);

            if (useSymbols)
            {
                // The symbol ranges skip 39, 94 and 96, so those characters never appear; 95 is
                // added on its own as '_'. That gives 29 symbols in total.
                for (Int32 i = 33; i <= 38; i++)
                    yield return (Char)i;

                for (Int32 i = 40; i <= 47; i++)
                    yield return (Char)i;

                for (Int32 i = 58; i <= 64; i++)
                    yield return (Char)i;

                for (Int32 i = 91; i <= 93; i++)
                    yield return (Char)i;

                yield return '_';

                for (Int32 i = 123; i <= 126; i++)
                    yield return (Char)i;
            }

            if (useDigits)
            {
                for (int i = 48; i <= 57; i++)
                    yield return (char)i;
            }

            if (useUpperLetters)
            {
                for (int i = 65; i <= 90; i++)
                    yield return (char)i;
            }

            if (useLowerLetters)
            {
                for (int i = 97; i <= 122; i++)
                    yield return (char)i;
            }
        }

        /// <summary>
        /// The <see cref="CharMaps"/> index first HAS TO BE FIXED. Then the actual index is used to get what index the character maps begins at and ends at.
        /// Separates the combed character map index into the individual character maps usage configuration.
        /// </summary>
        /// <param name="charMapIndex">The <see cref="CharMaps"/> index (first HAS TO BE FIXED) to get the separated <see cref="Char"/> maps usage configuration from.</param>
        /// <param name="useSymbols">If set to <c>true</c> then the special symbol character map will be in use, otherwise not.</param>
        /// <param name="useDigits">If set to <c>true</c> then the digit character map will be in use, otherwise not.</param>
        /// <param name="useUpperLetters">If set to <c>true</c> then the upper-case letter character map will be in use, otherwise not.</param>
        /// <param name="useLowerLetters">If set to <c>true</c> then the lower-case letter character map will be in use, otherwise not.</param>
        private static void SplitCharMapIndex(int charMapIndex, out bool useSymbols, out bool useDigits, out bool useUpperLetters, out bool useLowerLetters)
        {
            // Undoes the -1 from GetCharMapIndex so that the bits line up with the mask constants
            // again. For example, index 2 becomes 3, which means symbols plus digits.
            charMapIndex++;
            useSymbols =  (charMapIndex & CharMapIndexMaskUseSymbols) != 0;
            useDigits =   (charMapIndex & CharMapIndexMaskDigits) != 0;
            useUpperLetters = (charMapIndex & CharMapIndexMaskUpperLetters) != 0;
            useLowerLetters = (charMapIndex & CharMapIndexMaskLowerLetters) != 0;
        }

        /// <summary>
        /// Calculates the index inside the fixed collection of character maps. Returns <c>-1</c>, if <paramref name="useSymbols"/>, <paramref name="useDigits"/>, <paramref name="useUpperLetters"/>, <paramref name="useLowerLetters"/> are all set to <c>false</c>.
        /// </summary>
        /// <param name="useSymbols">If set to <c>true</c> then the special symbol character map will be in use, otherwise not.</param>
        /// <param name="useDigits">If set to <c>true</c> then the digit character map will be in use, otherwise not.</param>
        /// <param name="useUpperLetters">If set to <c>true</c> then the upper-case letter character map will be in use, otherwise not.</param>
        /// <param name="useLowerLetters">If set to <c>true</c> then the lower-case letter character map will be in use, otherwise not.</param>
        /// <returns>The actual character map index to use in the preconfigured list of immutable character maps.</returns>
        protected static Int32 GetCharMapIndex(Boolean useSymbols, Boolean useDigits, Boolean useUpperLetters, Boolean useLowerLetters)
        {
            var value = 0;

            if (useSymbols)
                value |= CharMapIndexMaskUseSymbols;

            if (useDigits)
                value |= CharMapIndexMaskDigits;

            if (useUpperLetters)
                value |= CharMapIndexMaskUpperLetters;

            if (useLowerLetters)
                value |= CharMapIndexMaskLowerLetters;

            // All flags false gives -1, and callers must reject that before indexing CharMaps.
            return value - 1; // This way always a fixed value = -1 (skipping index 0) is used, if no character was chosen to generate randomness with.
        }

        /// <summary>
        /// Gets the random characters map containing all usable chars dependent on the <paramref name="index"/> parameter.
        /// </summary>
        /// <param name="index">The <see cref="CharMaps"/> index and should be the <see cref="GetCharMapIndex"/> function to be called first and the returned result is to be used as value for this parameter.</param>
        /// <returns>The actual <see cref="CharMaps"/> available to generate a random string from.</returns>
        protected static Char[] GetCharMap(Int32 index)
            => CharMaps[index];

        public virtual Boolean IsThreadSafe
            => false;

        public virtual Boolean IsCryptographicStrong
            => false;

        protected CoreRandomDataGeneratorBase()
        {
            _buffer1Byte = new Byte[1];
            _buffer2Byte = new Byte[2];
            _buffer4Byte = new Byte[4];
            _buffer8Byte = new Byte[8];
            _buffer16Byte = new Byte[16];
        }

        public virtual Boolean GenerateBoolean()
            => GenerateBoolean(2);

        public virtual Boolean GenerateBoolean(Int32 @base)
        {
            // Picks the smallest buffer that can hold @base. The Int16 path rejects negative
            // values, but those never reach it because they take the byte branch.
            if (@base <= 255)
                return GenerateByte((Byte)@base) == 0;

            if (@base <= 32767)
                return GenerateInt16((Int16)@base) == 0;

            return GenerateInt32(@base) == 0;
        }

        public virtual Byte GenerateByte()
            => FillOrGenerateByteSequence(_buffer1Byte)[0];

        public virtual Byte GenerateByte(Byte ceilingValue)
        {
            if (ceilingValue == 0)
                return 0;

            // Modulo bias: with a ceiling of 100, values 0 through 55 are slightly more likely,
            // because 256 % 100 = 56.
            return (Byte)(FillOrGenerateByteSequence(_buffer1Byte)[0] % ceilingValue);
        }

        public virtual Byte GenerateByte(Byte floorValue, Byte ceilingValue)
        {
            if (floorValue == ceilingValue)
                return floorValue;

            Int32 lb = Math.Min(floorValue, ceilingValue);
            Int32 ub = Math.Max(floorValue, ceilingValue);
            Byte[] buffer = FillOrGenerateByteSequence(_buffer1Byte);

            // not sure if this is accurate, though it is close enough to accurate, for
            // this scenario, I believe. If an exacting spread is really in need, a
            // different aproch would be necessary. This is probably close enough.
            return (Byte)(lb + (buffer[0] % (ub - lb)));
        }

        /// <summary>
        /// Gives 1 through 254, since the upper bound is exclusive.
        /// </summary>
        public virtual Byte GenerateNonZeroByte()
            => GenerateByte(1, Byte.MaxValue);

        public virtual Int16 GenerateInt16()
            => BitConverter.ToInt16(FillOrGenerateByteSequence(_buffer2Byte), 0);

        public virtual Int16 GenerateInt16(Int16 ceilingValue)
        {
            if (ceilingValue < 0)
                throw new CoreArgumentValueTooLowException(nameof(ceilingValue), ceilingValue, (Int16)0);

            if (ceilingValue == 0)
                return 0;

            // Reads the value as unsigned so that the modulo operand is never negative.
            return (Int16)(BitConverter.ToUInt16(FillOrGenerateByteSequence(_buffer2Byte), 0) % ceilingValue);
        }

        public virtual Int16 GenerateInt16(Int16 floorValue, Int16 ceilingValue)
        {
            if (floorValue == ceilingValue)
                return floorValue;

            // The bounds are widened to Int32 so that ub - lb cannot overflow, for example 32767 -
            // (-32768) = 65535.
            Int32 lb = Math.Min(floorValue, ceilingValue);
            Int32 ub = Math.Max(floorValue, ceilingValue);
            Byte[] buffer = FillOrGenerateByteSequence(_buffer2Byte);

            // x = lb + (r % (ub - lb))
            // not sure if this is accurate, though it is close enough to accurate, for
            // this scenario, I believe. If an exacting spread is really in need, a
            // different aproch would be necessary. This is probably close enough.
            return (Int16)(lb + (BitConverter.ToUInt16(buffer) % (ub - lb)));
        }

        public virtual Int16 GenerateNonZeroInt16()
        {
            Int16 value = GenerateInt16(Int16.MinValue, Int16.MaxValue - 1);
            // The range [MinValue, MaxValue-2] is shifted up by one at zero and above, so 0
            // becomes 1 and 0 is never returned.
            return value < 0 ? value : ++value;
        }

        public virtual Int32 GenerateInt32()
            => BitConverter.ToInt32(FillOrGenerateByteSequence(_buffer4Byte), 0);

        public virtual Int32 GenerateInt32(Int32 ceilingValue)
        {
            if (ceilingValue < 0)
                throw new CoreArgumentValueTooLowException(nameof(ceilingValue), ceilingValue, 0);

            if (ceilingValue == 0)
                return 0;

            return (Int32)(BitConverter.ToUInt32(FillOrGenerateByteSequence(_buffer4Byte), 0) % ceilingValue);
        }

        public virtual Int32 GenerateInt32(Int32 floorValue, Int32 ceilingValue)
        {
            if (floorValue == ceilingValue)
                return floorValue;

            // Int64 holds the span up to 2^32 - 1 without overflow.
            Int64 lb = Math.Min(floorValue, ceilingValue);
            Int64 ub = Math.Max(floorValue, ceilingValue);
            Byte[] buffer = FillOrGenerateByteSequence(_buffer4Byte);

            // not sure if this is accurate, though it is close enough to accurate, for
            // this scenario, I believe. If an exacting spread is really in need, a
            // different aproch would be necessary. This is probably close enough.
            return (Int32)(lb + (BitConverter.ToUInt32(buffer, 0) % (ub - lb)));
        }

        public virtual Int32 GenerateNonZeroInt32()
        {
            Int32 value = GenerateInt32(Int32.MinValue, Int32.MaxValue - 1);
            return value < 0 ? value : ++value;
        }

        public virtual Int64 GenerateInt64()
            => BitConverter.ToInt64(FillOrGenerateByteSequence(_buffer8Byte), 0);

        public virtual Int64 GenerateInt64(Int64 ceilingValue)
        {
            if (ceilingValue < 0)
                throw new CoreArgumentValueTooLowException(nameof(ceilingValue), ceilingValue, 0L);

            if (ceilingValue == 0)
                return ceilingValue;

            Byte[] buffer = FillOrGenerateByteSequence(_buffer8Byte);

            return (Int64)(BitConverter.ToUInt64(buffer, 0) % (UInt64)ceilingValue);
        }

        public virtual Int64 GenerateInt64(Int64 floorValue, Int64 ceilingValue)
        {
            if (floorValue == ceilingValue)
                return floorValue;

            // Decimal holds spans up to 2^64 - 1, which Int64 cannot hold.
            Decimal lb = Math.Min(floorValue, ceilingValue);
            Decimal ub = Math.Max(floorValue, ceilingValue);
            Byte[] buffer = FillOrGenerateByteSequence(_buffer8Byte);

            // not sure if this is accurate, though it is close enough to accurate, for
            // this scenario, I believe. If an exacting spread is really in need, a
            // different aproch would be necessary. This is probably close enough.
            return (Int64)(lb + (BitConverter.ToUInt64(buffer, 0) % (ub - lb)));
        }

        public virtual Int64 GenerateNonZeroInt64()
        {
            Int64 value = GenerateInt64(Int64.MinValue, Int64.MaxValue - 1);
            return value < 0 ? value : ++value;
        }

        public virtual Single GenerateSingle()
        {
            Single result = 0;

            // Random bits can encode NaN or infinity, so the loop retries until the value is
            // finite. The result may be any finite value, including negatives and extremes.
            do
            {
                result = BitConverter.ToSingle(FillOrGenerateByteSequence(_buffer4Byte), 0);
            } while (Single.IsNaN(result) || Single.IsInfinity(result));

            return result;
        }

        public virtual Single GenerateSingle(Single ceilingValue)
        {
            if (ceilingValue < 0)
                throw new CoreArgumentValueTooLowException(nameof(ceilingValue), ceilingValue, 0f);

            if (Single.IsNaN(ceilingValue) || Single.IsInfinity(ceilingValue))
                throw new CoreArgumentOutOfRangeException(nameof(ceilingValue), ceilingValue);

            if (ceilingValue == 0)
                return ceilingValue;

            // GenerateScalar's range is defined by subclasses, so this method's range follows from
            // it.
            return (Single)(GenerateScalar() * ceilingValue);
        }

        public virtual Single GenerateSingle(Single floorValue, Single ceilingValue)
        {
            if (Single.IsNaN(floorValue) || Single.IsInfinity(floorValue))
                throw new CoreArgumentOutOfRangeException(nameof(floorValue), floorValue);

            if (Single.IsNaN(ceilingValue) || Single.IsInfinity(ceilingValue))
                throw new CoreArgumentOutOfRangeException(nameof(ceilingValue), ceilingValue);

            if (floorValue == ceilingValue)
                return floorValue;

            Single lb = Math.Min(floorValue, ceilingValue);
            Single ub = Math.Max(floorValue, ceilingValue);
            // The difference is taken in Single, so very distant bounds overflow to infinity
            // before the widening to Double.
            Double result = GenerateScalar() * (ub - lb);

            return (Single)(lb + result);
        }

        public virtual Double GenerateDouble()
        {
            Double result = 0;

            do
            {
                result = BitConverter.ToDouble(FillOrGenerateByteSequence(_buffer8Byte), 0);
            } while (Double.IsNaN(result) || Double.IsInfinity(result));

            return result;
        }

        public virtual Double GenerateDouble(Double ceilingValue)
        {
            if (ceilingValue < 0)
                throw new CoreArgumentValueTooLowException(nameof(ceilingValue), ceilingValue, 0f);

            if (Double.IsNaN(ceilingValue) || Double.IsInfinity(ceilingValue))
                throw new CoreArgumentOutOfRangeException(nameof(ceilingValue), ceilingValue);

            if (ceilingValue == 0)
                return ceilingValue;

            return GenerateScalar() * ceilingValue;
        }

        public virtual Double GenerateDouble(Double floorValue, Double ceilingValue)
        {
            if (Double.IsNaN(floorValue) || Double.IsInfinity(floorValue))
                throw new CoreArgumentOutOfRangeException(nameof(floorValue), floorValue);

            if (Double.IsNaN(ceilingValue) || Double.IsInfinity(ceilingValue))
                throw new CoreArgumentOutOfRangeException(nameof(ceilingValue), ceilingValue);

            if (floorValue == ceilingValue)
                return floorValue;

            Double lb = Math.Min(floorValue, ceilingValue);
            Double ub = Math.Max(floorValue, ceilingValue);
            Double result = GenerateScalar() * (ub - lb);

            return lb + result;
        }

        public virtual Guid GenerateGuid()
            => new Guid(FillOrGenerateByteSequence(_buffer16Byte));

        /// <summary>
        /// Retries on all-zero bytes, which are the only input that produces Guid.Empty.
        /// </summary>
        public virtual Guid GenerateNonEmptyGuid()
        {
            Guid randomGuid;

            do
            {
                Byte[] randomBytes = FillOrGenerateByteSequence(_buffer16Byte);
                randomGuid = new Guid(randomBytes);
            }
            while (randomGuid == Guid.Empty);

            return randomGuid;
        }

        public virtual Byte[] GenerateBytes(Int32 count)
        {
            if (count < 0)
                throw new CoreArgumentValueTooLowException(nameof(count), count, 0);

            return count == 0
                       ? Array.Empty<Byte>()
                       : GenerateByteSequence(count);
        }

        public virtual void GenerateBytes(Byte[] data)
        {
            if (data == null)
                throw new ArgumentNullException(nameof(data));

            if (data.Length != 0)
                GenerateByteSequence(data);
        }

        public virtual void GenerateBytes(Byte[] data, Int32 offset, Int32 count)
        {
            if (data == null)
                throw new ArgumentNullException(nameof(data));

            if (offset < 0)
                throw new CoreArgumentValueTooLowException(nameof(offset), offset, 0);

            if (count < 0)
                throw new CoreArgumentValueTooLowException(nameof(count), count, 0);

            // This rejects any offset of 1 or more on an empty array, while offset 0 with count 0
            // on an empty array passes.
            if (offset > Math.Max(0, data.Length - 1))
                throw new CoreArgumentValueTooHighException(nameof(offset), offset, Math.Max(0, data.Length - 1));

            // This check runs after the offset check, so it can report the remaining room,
            // data.Length - offset.
            if (offset + count > data.Length)
                throw new CoreArgumentValueTooHighException(nameof(count), count, data.Length - offset);

            GenerateByteSequence(data, offset, count);
        }

        public virtual String GenerateString(Int32 length, NCObject _ = null, Boolean useSymbols = false, Boolean useDigits = false, Boolean useUpperLetters = false, Boolean useLowerLetters = false)
        {
            if (length < 0)
                throw new CoreArgumentValueTooLowException(nameof(length), length, 0);

            var charMapIndex = GetCharMapIndex(useSymbols, useDigits, useUpperLetters, useLowerLetters);

            // At least one character class must be chosen.
            if (charMapIndex == -1)
                throw new CoreInvalidOperationException(this, nameof(GenerateString));

            Char[] chars = GetCharMap(charMapIndex);
            return GenerateString(length, chars);
        }

        public virtual String GenerateString(Int32 length, params Char[] chars)
        {
            if (length < 0)
                throw new CoreArgumentValueTooLowException(nameof(length), length, 0);

            if (chars == null)
                throw new ArgumentNullException(nameof(chars));

            if (chars.Length == 0)
                throw new CoreCollectionIsEmptyException(nameof(chars));

            return GenerateStringInternal(length, chars);
        }

        private String GenerateStringInternal(Int32 length, Char[] chars)
        {
            if (length == 0)
                return String.Empty;

            var charCount = chars.Length;
            var data = new Char[length];

            // Uses the fewest random bytes per character that can cover charCount. For example,
            // with 62 characters, 1 byte each is used.
            if (charCount <= 0xFF)
            {
                var randomByteSequence = GenerateByteSequence(length);

                for (var i = 0; i < length; i++)
                {
                    // There is modulo bias whenever charCount does not divide 256. For example,
                    // with 62 characters, indices 0 through 7 appear slightly more often.
                    var charIndex = randomByteSequence[i] % charCount;

                    data[i] = chars[charIndex];
                }
            }
            else if (charCount <= 0xFFFF)
            {
                // length * 2 and length * 4 can overflow for very large lengths.
                var randomByteSequence = GenerateByteSequence(length * 2);

                for (var i = 0; i < length; i++)
                {
                    var charIndex = BitConverter.ToUInt16(randomByteSequence, i * 2) % charCount;

                    data[i] = chars[charIndex];
                }
            }
            else
            {
                var randomByteSequence = GenerateByteSequence(length * 4);

                for (int i = 0; i < length; i++)
                {
                    var charIndex = (Int32)(BitConverter.ToUInt32(randomByteSequence, i * 4) % charCount);

                    data[i] = chars[charIndex];
                }
            }

            return new String(data);
        }
    }
}
