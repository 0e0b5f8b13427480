/*
 * Wraps a loaded native library handle with its file name and turns named exports into managed
 * delegates.
 */
using System;
using System.Runtime.InteropServices;
using quatelor.Framework.Enums;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Helpers;

namespace quatelor.Framework.Models;

/// <inheritdoc cref="ICoreNativeLibrary" />
/// <remarks>This class cannot be inherited.</remarks>
internal sealed class CoreNativeLibrary : ICoreNativeLibrary
{
	public string FileName { get; }
	public IntPtr Handle { get; }

	internal CoreNativeLibrary(string fileName, IntPtr handle)
	{
		FileName = fileName;
		Handle = handle;
	}

	/// <inheritdoc cref="ICoreNativeLibrary.GetFunction{TDelegate}(string)" />
	/// <exception cref="CoreGetNativeLibraryFunctionFailedException">Retrieving the native function failed.</exception>
	/// <exception cref="ArgumentNullException"><paramref name="functionName"/> is null.</exception>
	public TDelegate GetFunction<TDelegate>(string functionName)
	{
		if (functionName is null)
			throw new ArgumentNullException(nameof(functionName));

		// The Boolean result is not used; a zero address is what signals that the export was not
		// found, and then the current last-error code and the file and function names go into the
		// thrown exception.
		NativeLibrary.TryGetExport(Handle, functionName, out IntPtr functionAddress);
		if (functionAddress == NativeMethods.ZeroPointer)
			throw new CoreGetNativeLibraryFunctionFailedException(Marshal.GetLastWin32Error(), FileName, functionName, eCoreTriState.UseDefault);

		return Marshal.GetDelegateForFunctionPointer<TDelegate>(functionAddress);
	}
}
