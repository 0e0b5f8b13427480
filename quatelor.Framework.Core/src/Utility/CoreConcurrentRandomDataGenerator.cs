/*
 * Serialises use of one wrapped generator. Every generating member hands a lambda to Locked, which
 * runs it on the inner generator while holding a single exclusive lock, so concurrent callers
 * reach it one at a time. IsCryptographicStrong is read from the inner generator without the lock,
 * and IsThreadSafe reports true whatever the inner generator reports.
 */
using System;
using quatelor.Framework.Components;
using quatelor.Framework.Models;

namespace quatelor.Framework.Utility
{
	/// <summary>
	/// Makes a generator thread safe: every call runs under one exclusive lock.
	/// </summary>
	internal sealed class CoreConcurrentRandomDataGenerator : ICoreRandomDataGenerator
	{
		private readonly CoreExclusiveLockSlim _lock;
		private readonly ICoreRandomDataGenerator _generator;

		internal CoreConcurrentRandomDataGenerator(ICoreLockFactory lockFactory, ICoreRandomDataGenerator generator)
		{
			// The factory is checked first and the generator second, both before any lock is
			// created, so with both null the lockFactory error is thrown.
			if (lockFactory is null) throw new ArgumentNullException(nameof(lockFactory));

			_generator = generator ?? throw new ArgumentNullException(nameof(generator));
			_lock = lockFactory.CreateExclusiveLock();
		}

		/// <summary>
		/// The finally block releases the lock even when the inner call throws, so an exception
		/// from the wrapped generator reaches the caller without leaving the lock held.
		/// </summary>
		private T Locked<T>(Func<ICoreRandomDataGenerator, T> call)
		{
			_lock.EnterLock();
			try
			{
				return call(_generator);
			}
			finally
			{
				_lock.ExitLock();
			}
		}

		/// <summary>
		/// Reports true because every generating call below is serialised by the lock, even when
		/// the inner generator is not thread safe.
		/// </summary>
		public bool IsThreadSafe => true;

		/// <summary>
		/// A plain property read, passed through without taking the lock.
		/// </summary>
		public bool IsCryptographicStrong => _generator.IsCryptographicStrong;

		public bool GenerateBoolean() => Locked(x => x.GenerateBoolean());

		public bool GenerateBoolean(int @base) => Locked(x => x.GenerateBoolean(@base));

		public byte GenerateByte() => Locked(x => x.GenerateByte());

		public byte GenerateByte(byte ceilingValue) => Locked(x => x.GenerateByte(ceilingValue));

		/// <summary>
		/// Floor and ceiling are passed on unchanged, so any check on their order happens in the
		/// inner generator, with the lock held.
		/// </summary>
		public byte GenerateByte(byte floorValue, byte ceilingValue) => Locked(x => x.GenerateByte(floorValue, ceilingValue));

		public byte GenerateNonZeroByte() => Locked(x => x.GenerateNonZeroByte());

		public short GenerateInt16() => Locked(x => x.GenerateInt16());

		public short GenerateInt16(short ceilingValue) => Locked(x => x.GenerateInt16(ceilingValue));

		public short GenerateInt16(short floorValue, short ceilingValue) => Locked(x => x.GenerateInt16(floorValue, ceilingValue));

		public short GenerateNonZeroInt16() => Locked(x => x.GenerateNonZeroInt16());

		public int GenerateInt32() => Locked(x => x.GenerateInt32());

		public int GenerateInt32(int ceilingValue) => Locked(x => x.GenerateInt32(ceilingValue));

		public int GenerateInt32(int floorValue, int ceilingValue) => Locked(x => x.GenerateInt32(floorValue, ceilingValue));

		public int GenerateNonZeroInt32() => Locked(x => x.GenerateNonZeroInt32());

		public long GenerateInt64() => Locked(x => x.GenerateInt64());

		public long GenerateInt64(long ceilingValue) => Locked(x => x.GenerateInt64(ceilingValue));

		public long GenerateInt64(long floorValue, long ceilingValue) => Locked(x => x.GenerateInt64(floorValue, ceilingValue));

		public long GenerateNonZeroInt64() => Locked(x => x.GenerateNonZeroInt64());

		public float GenerateSingle() => Locked(x => x.GenerateSingle());

		public float GenerateSingle(float ceilingValue) => Locked(x => x.GenerateSingle(ceilingValue));

		public float GenerateSingle(float floorValue, float ceilingValue) => Locked(x => x.GenerateSingle(floorValue, ceilingValue));

		public double GenerateDouble() => Locked(x => x.GenerateDouble());

		public double GenerateDouble(double ceilingValue) => Locked(x => x.GenerateDouble(ceilingValue));

		public double GenerateDouble(double floorValue, double ceilingValue) => Locked(x => x.GenerateDouble(floorValue, ceilingValue));

		public Guid GenerateGuid() => Locked(x => x.GenerateGuid());

		public Guid GenerateNonEmptyGuid() => Locked(x => x.GenerateNonEmptyGuid());

		public byte[] GenerateBytes(int count) => Locked(x => x.GenerateBytes(count));

		/// <summary>
		/// The lambda returns a dummy 0 so that the void call fits Locked&lt;T&gt;; the value is
		/// discarded.
		/// </summary>
		public void GenerateBytes(byte[] data) => Locked(x => { x.GenerateBytes(data); return 0; });

		public void GenerateBytes(byte[] data, int offset, int count) => Locked(x => { x.GenerateBytes(data, offset, count); return 0; });

		/// <summary>
		/// All arguments, including p1, are forwarded unchanged.
		/// </summary>
		public string GenerateString(int length, NCObject? p1 = null, bool useSymbols = false, bool useDigits = false, bool useUpperLetters = false, bool useLowerLetters = false)
			=> Locked(x => x.GenerateString(length, p1, useSymbols, useDigits, useUpperLetters, useLowerLetters));

		/// <summary>
		/// The chars array is forwarded as the same reference, not copied.
		/// </summary>
		public string GenerateString(int length, params char[] chars) => Locked(x => x.GenerateString(length, chars));
	}
}
