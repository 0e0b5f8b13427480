using System;
using System.Diagnostics.CodeAnalysis;

namespace quatelor.Framework.Models
{
	/// <summary>
	/// <para>
	/// Represents the basic functionality of a native library (cross-platform).
	/// </para>
	/// </summary>
	public interface ICoreNativeLibrary
	{
		#region Properties

		string FileName
		{
			get;
		}

		/// <summary>
		/// The native handle of the loaded library.
		/// </summary>
		IntPtr Handle
		{
			get;
		}

		#endregion

		#region Methods

		/// <summary>
		/// TDelegate must be a delegate type whose signature matches the native function.
		/// </summary>
		TDelegate GetFunction<TDelegate>(string functionName);

		#endregion
	}
}
