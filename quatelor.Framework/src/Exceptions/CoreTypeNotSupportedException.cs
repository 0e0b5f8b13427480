/*
 * Reports a type that is not supported, optionally with the type that was expected, and keeps both
 * as properties. The message comes from one of two resource formats, chosen by whether an expected
 * type was given, with the unsupported type rendered by CorePrettierNameHelper.
 */
using System;
using System.Globalization;
using quatelor.Framework.Helpers;
using quatelor.Framework.Resources;
using JetBrains.Annotations;


namespace quatelor.Framework.Exceptions
{	public class CoreTypeNotSupportedException : Exception
	{
		/// <summary>
		/// A null expectedType selects the one-argument format, so a constructor that takes
		/// expectedType but receives null produces the same text as one without it.
		/// </summary>
		private static string FormatMessage([NotNull] Type notSupportedType, [CanBeNull] Type? expectedType = null)
		{	if (expectedType != null)
			{	return String.Format
				(	CultureInfo.CurrentCulture,
					CoreErrorMessages.TypeNotSupported2_Format,
					CorePrettierNameHelper.ToPrettierString(notSupportedType),
					expectedType
				);
			}
			return String.Format
			(	CultureInfo.CurrentCulture,
				CoreErrorMessages.TypeNotSupported1_Format,
				CorePrettierNameHelper.ToPrettierString(notSupportedType)
			);
		}

		public Type NotSupportedType { get; }
		/// <summary>
		/// Null when a constructor without an expected type was used.
		/// </summary>
		public Type? ExpectedType { get; }

		public CoreTypeNotSupportedException(Type notSupportedType, Type expectedType, Exception innerException)
		:	base(FormatMessage(notSupportedType, expectedType), innerException)
		{	NotSupportedType = notSupportedType;
			ExpectedType = expectedType;
		}

		public CoreTypeNotSupportedException(Type notSupportedType, Exception innerException)
		:	base(FormatMessage(notSupportedType), innerException)
		{	NotSupportedType = notSupportedType;
			ExpectedType = null;
		}

		public CoreTypeNotSupportedException(Type notSupportedType, Type expectedType)
		:	base(FormatMessage(notSupportedType, expectedType))
		{	NotSupportedType = notSupportedType;
			ExpectedType = expectedType;
		}

		public CoreTypeNotSupportedException(Type notSupportedType)
		:	base(FormatMessage(notSupportedType))
		{	NotSupportedType = notSupportedType;
			ExpectedType = null;
		}
	} // class CoreTypeNotSupportedException
} // ns
