/*
 * Reports a failure to unload a native library, passing the error code to the base class and
 * keeping the file name. The message joins the error code, formatted by the base class's
 * FormatErrorCode according to formatAsHex, with the file name.
 */
using System;
using System.Globalization;
using quatelor.Framework.Enums;
using quatelor.Framework.Resources;
using JetBrains.Annotations;


namespace quatelor.Framework.Exceptions
{	public class CoreUnloadNativeLibraryFailedException : CoreInteropException
	{
		/// <summary>
		/// fileName may be null, in which case String.Format leaves its place empty.
		/// </summary>
		[Pure]
		[NotNull]
		private static string FormatMessage(int errorCode, [CanBeNull] string fileName, eCoreTriState formatAsHex)
		{	return String.Format
			(	CultureInfo.CurrentCulture,
				CoreErrorMessages.NativeLibraryUnloadFailed_Format,
				FormatErrorCode(errorCode, formatAsHex),
				fileName
			);
		}

		[CanBeNull] public string FileName { get; }

		/// <summary>
		/// formatAsHex defaults to UseDefault, leaving the choice to FormatErrorCode.
		/// </summary>
		public CoreUnloadNativeLibraryFailedException(int errorCode, [CanBeNull] string fileName, eCoreTriState formatAsHex = eCoreTriState.UseDefault)
		:	base(errorCode, FormatMessage(errorCode, fileName, formatAsHex))
		{	FileName = fileName;
		}

		public CoreUnloadNativeLibraryFailedException(int errorCode, [CanBeNull] string fileName, [NotNull] Exception innerException, eCoreTriState formatAsHex = eCoreTriState.UseDefault)
		:	base(errorCode, FormatMessage(errorCode, fileName, formatAsHex), innerException)
		{	FileName = fileName;
		}
	} // CoreUnloadNativeLibraryFailedException
} // ns
