using System;
using System.Security.Cryptography;
using quatelor.Framework.Models;

namespace quatelor.Framework.Utility
{
	/// <summary>
	/// Keyed by the seed, draws its bytes from an HMAC over a running counter (SHA-256 for strength
	/// 1, SHA-384 for 2, SHA-512 above); the same seed and strength give the same sequence.
	/// </summary>
	internal sealed class CoreCryptographicRandomDataGenerator
		: CoreRandomDataGeneratorBase, IDisposable
	{
		private readonly HMAC _hmac;
		private readonly byte[] _counter = new byte[sizeof(long)];
		private byte[] _block = [];
		private int _blockOffset;
		private long _blockIndex;

		internal CoreCryptographicRandomDataGenerator(byte[] seed, int cryptographicStrength)
		{
			_hmac = cryptographicStrength switch
			{
				1 => new HMACSHA256(seed),
				2 => new HMACSHA384(seed),
				_ => new HMACSHA512(seed)
			};
		}

		public override bool IsCryptographicStrong => true;

		/// <summary>
		/// Callback of the owner token that hands out the generator.
		/// </summary>
		internal static void Dispose(CoreCryptographicRandomDataGenerator instance) => instance.Dispose();

		public void Dispose() => _hmac.Dispose();

		protected override double GenerateScalar()
		{
			// 53 random bits give a value in [0, 1).
			var buffer = new byte[sizeof(ulong)];
			GenerateByteSequence(buffer);

			return (BitConverter.ToUInt64(buffer, 0) >> 11) * (1.0 / (1UL << 53));
		}

		protected override byte[] FillOrGenerateByteSequence(byte[] buffer)
		{
			GenerateByteSequence(buffer, 0, buffer.Length);

			return buffer;
		}

		protected override byte[] GenerateByteSequence(int numberOfBytes)
			=> FillOrGenerateByteSequence(new byte[numberOfBytes]);

		protected override void GenerateByteSequence(byte[] buffer)
			=> GenerateByteSequence(buffer, 0, buffer.Length);

		protected override void GenerateByteSequence(byte[] buffer, int offset, int count)
		{
			while (count > 0)
			{
				if (_blockOffset == _block.Length)
				{
					BitConverter.TryWriteBytes(_counter, _blockIndex++);
					_block = _hmac.ComputeHash(_counter);
					_blockOffset = 0;
				}

				int n = Math.Min(count, _block.Length - _blockOffset);
				Array.Copy(_block, _blockOffset, buffer, offset, n);
				_blockOffset += n;
				offset += n;
				count -= n;
			}
		}
	}
}
