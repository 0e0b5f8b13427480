/*
 * Declares a generator of random values for booleans, four integer widths, floats, Guids, byte
 * buffers and strings, and reports cryptographic strength alongside inherited thread safety.
 * Numeric types come in overload families: unbounded, ceiling only, and floor and ceiling, with a
 * non-zero variant for each integer type.
 */
using quatelor.Framework.MemberTemplates;
using System;

namespace quatelor.Framework.Models
{
	/// <summary>
	/// <para>
	/// Represents the basic functionality of a generator of random data.
	/// </para>
	/// </summary>
	public interface ICoreRandomDataGenerator : ICoreIsThreadSafeProperty
	{
		#region Properties

		bool IsCryptographicStrong
		{
			get;
		}

		#endregion

		#region Methods

		// Boolean.

		bool GenerateBoolean();

		bool GenerateBoolean(int @base);

		// Byte.

		byte GenerateByte();

		byte GenerateByte(byte ceilingValue);

		byte GenerateByte(byte floorValue, byte ceilingValue);

		byte GenerateNonZeroByte();

		// Int16.

		short GenerateInt16();

		short GenerateInt16(short ceilingValue);

		short GenerateInt16(short floorValue, short ceilingValue);

		short GenerateNonZeroInt16();

		// Int32.

		int GenerateInt32();

		int GenerateInt32(int ceilingValue);

		int GenerateInt32(int floorValue, int ceilingValue);

		int GenerateNonZeroInt32();

		// Int64.

		long GenerateInt64();

		long GenerateInt64(long ceilingValue);

		long GenerateInt64(long floorValue, long ceilingValue);

		long GenerateNonZeroInt64();

		// Single.

		float GenerateSingle();

		float GenerateSingle(float ceilingValue);

		float GenerateSingle(float floorValue, float ceilingValue);

		// Double.

		double GenerateDouble();

		double GenerateDouble(double ceilingValue);

		double GenerateDouble(double floorValue, double ceilingValue);

		// Guid.

		Guid GenerateGuid();

		Guid GenerateNonEmptyGuid();

		// Byte[].

		byte[] GenerateBytes(int count);

		/// <summary>
		/// Returns nothing, so results reach the caller only through the passed array; the overload
		/// below narrows the write to an offset and count.
		/// </summary>
		void GenerateBytes(byte[] data);

		void GenerateBytes(byte[] data, int offset, int count);

		// String.

		string GenerateString(int length, NCObject p1 = null, bool useSymbols = false, bool useDigits = false, bool useUpperLetters = false, bool useLowerLetters = false);

		/// <summary>
		/// The allowed characters form a params array, so they can be listed inline, as in
		/// GenerateString(8, 'a', 'b').
		/// </summary>
		string GenerateString(int length, params char[] chars);

		#endregion
	}
}
