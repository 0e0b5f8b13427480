/*
 * Supplies the base generator's scalar and byte output from one System.Random; the seeded
 * constructor gives a repeatable sequence, and the parameterless one uses Random's own seeding.
 */
using System;
using quatelor.Framework.Models;

namespace quatelor.Framework.Utility
{
	internal sealed class CoreRandomDataGenerator
		: CoreRandomDataGeneratorBase
	{
		private readonly Random _generator;

		private CoreRandomDataGenerator(
			Random generator)
		{
			_generator = generator;
		}

		internal CoreRandomDataGenerator(
			int seed)
			: this(new Random(seed))
		{
		}

		internal CoreRandomDataGenerator()
			: this(new Random())
		{
		}

		protected override double GenerateScalar()
		{
			// NextDouble yields a value in [0, 1).
			return _generator.NextDouble();
		}

		protected override byte[] FillOrGenerateByteSequence(byte[] buffer)
		{
			// Fills the caller's array in place and returns that same array, not a copy.
			_generator.NextBytes(buffer);

			return buffer;
		}

		protected override byte[] GenerateByteSequence(int numberOfBytes)
		{
			var result = new byte[numberOfBytes];
			_generator.NextBytes(result);

			return result;
		}

		protected override void GenerateByteSequence(byte[] buffer)
		{
			_generator.NextBytes(buffer);
		}

		protected override void GenerateByteSequence(byte[] buffer, int offset, int count)
		{
			// AsSpan throws if offset and count fall outside the buffer; only that slice is
			// overwritten.
			_generator.NextBytes(buffer.AsSpan(offset, count));
		}
	}
}
