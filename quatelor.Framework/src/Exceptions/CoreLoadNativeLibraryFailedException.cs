using System;
using System.Globalization;
using JetBrains.Annotations;
using quatelor.Framework.Enums;
using quatelor.Framework.Resources;

// ReSharper disable once CheckNamespace

namespace quatelor.Framework.Exceptions;

/// <summary>
/// This exception is thrown if it is not possible to load a certain native library.
/// </summary>
public class CoreLoadNativeLibraryFailedException : CoreInteropException
{
    [PublicAPI]
    private static string FormatMessage(int errorCode, string fileName, eCoreTriState formatAsHex)
    {
        // The hex or decimal choice is left to FormatErrorCode on the base type; UseDefault passes
        // that decision on rather than forcing either form.
        return string.Format(CultureInfo.CurrentCulture, CoreErrorMessages.NativeLibraryLoadFailed_Format, FormatErrorCode(errorCode, formatAsHex), fileName);
    }

    /// <summary>
    /// Gets the name of the native library, which could not be loaded.
    /// </summary>
    public string FileName { get; }

    /// <summary>
    /// Creates an instance.
    /// </summary>
    /// <param name="errorCode">
    /// The Win32 error code returned by a GetLastError() or similar method indicating the error thrown during the DLL
    /// loading process. 
    /// </param>
    /// <param name="fileName">
    /// The name of the native library, which could not be loaded.
    /// </param>
    /// <param name="formatAsHex">
    /// If <see langword="true" />, the <paramref name="errorCode" /> will be formatted as hex value; otherwise not.
    /// </param>
    public CoreLoadNativeLibraryFailedException(int errorCode, string fileName, eCoreTriState formatAsHex = eCoreTriState.UseDefault) : base(errorCode, FormatMessage(errorCode, fileName, formatAsHex))
    {
        // The message is built in the base constructor call before this body runs, so FileName
        // cannot feed into it and is kept only for callers.
        FileName = fileName;
    }

    /// <summary>
    /// Creates an instance.
    /// </summary>
    /// <param name="errorCode">
    /// The Win32 error code returned by a GetLastError() or similar method indicating the error thrown during the DLL
    /// loading process. 
    /// </param>
    /// <param name="fileName">
    /// The name of the native library, which could not be loaded.
    /// </param>
    /// <param name="innerException">
    /// The inner exception.
    /// </param>
    /// <param name="formatAsHex">
    /// If <see langword="true" />, the <paramref name="errorCode" /> will be formatted as hex value; otherwise not.
    /// </param>
    public CoreLoadNativeLibraryFailedException(int errorCode, string fileName, Exception innerException, eCoreTriState formatAsHex = eCoreTriState.UseDefault) : base(errorCode, FormatMessage(errorCode, fileName, formatAsHex), innerException)
    {
        // This does the same as the other constructor; the inner exception goes to the base
        // unchanged.
        FileName = fileName;
    }
}
