using System;
using System.Diagnostics.CodeAnalysis;

namespace quatelor.Framework.Models
{
	/// <summary>
	/// <para>
	/// Represents the basic functionality of an interlocked (i.e. <see cref="Enum"/> which is marked with <see cref="FlagsAttribute"/> and represents an interlocked state of an object).
	/// </para>
	/// </summary>
	/// <typeparam name="TEnum">
	/// <para>
	/// This type parameter has to be an <see cref="Enum"/> which is marked with <see cref="FlagsAttribute"/>: every interlocked state of an object can be separately kept track of.
	/// </para>
	/// </typeparam>
	public interface ICoreInterlockedEnumFlags<TEnum> where TEnum : struct, Enum
	{
		#region Properties

		/// <summary>
		/// The current combination of flags, read as a single value.
		/// </summary>
		TEnum State
		{
			get;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Returns the flags as they stood before clearing.
		/// </summary>
		TEnum Reset();

		/// <summary>
		/// Adds the given bits as one atomic change; oldValue and newValue report the state before
		/// and after it.
		/// </summary>
		bool Add(TEnum value, out TEnum oldValue, out TEnum newValue);

		bool Add(TEnum value);

		/// <summary>
		/// Clears the given bits atomically; the bool is the implementation's own result.
		/// </summary>
		bool Remove(TEnum value, out TEnum oldValue, out TEnum newValue);

		bool Remove(TEnum value);

		#endregion
	}
}
