/*
 * Thrown by a value converter that cannot convert, recording the converter type, the source and
 * target types and the calling member's name. They all feed one resource message, with the types
 * rendered by CorePrettierNameHelper.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using quatelor.Framework.Helpers;
using quatelor.Framework.Resources;
using JetBrains.Annotations;


namespace quatelor.Framework.Exceptions
{	public class CoreValueConverterCannotConvertException : NotSupportedException
	{
		/// <summary>
		/// Null checks cover the three types only and run inside the base constructor call, so a
		/// missing type fails with ArgumentNullException; an explicit null callerMemberName leaves
		/// an empty place.
		/// </summary>
		private static string FormatMessage([NotNull] Type typeOfValueConverter, [NotNull] string callerMemberName, [NotNull] Type sourceType, [NotNull] Type targetType)
		{	if (typeOfValueConverter == null) { throw new ArgumentNullException(nameof(typeOfValueConverter)); }
			if (sourceType == null) { throw new ArgumentNullException(nameof(sourceType)); }
			if (targetType == null) { throw new ArgumentNullException(nameof(targetType)); }
			return String.Format
			(	CultureInfo.CurrentCulture,
				CoreErrorMessages.ValueConverterCannotConvert,
				CorePrettierNameHelper.ToPrettierString(typeOfValueConverter),
				callerMemberName,
				CorePrettierNameHelper.ToPrettierString(sourceType),
				CorePrettierNameHelper.ToPrettierString(targetType)
			);
		}

		public Type TypeOfValueConverter { get; }
		public Type SourceType { get; }
		public Type TargetType { get; }
		public string CallerMemberName { get; }

		/// <summary>
		/// Leaving callerMemberName out lets the CallerMemberName attribute fill it, for example
		/// Convert when the exception is created inside a method named Convert.
		/// </summary>
		public CoreValueConverterCannotConvertException([NotNull] Type typeOfValueConverter, [NotNull] Type sourceType, [NotNull] Type targetType, [CanBeNull, CallerMemberName] string callerMemberName = null)
		:	base(FormatMessage(typeOfValueConverter, callerMemberName!, sourceType, targetType))
		{	TypeOfValueConverter = typeOfValueConverter;
			SourceType = sourceType;
			TargetType = targetType;
			CallerMemberName = callerMemberName!;
		}

		public CoreValueConverterCannotConvertException([NotNull] Type typeOfValueConverter, [NotNull] Type sourceType, [NotNull] Type targetType, [NotNull] Exception innerException, [CanBeNull, CallerMemberName] string callerMemberName = null)
		:	base(FormatMessage(typeOfValueConverter, callerMemberName!, sourceType, targetType), innerException)
		{	TypeOfValueConverter = typeOfValueConverter;
			SourceType = sourceType;
			TargetType = targetType;
			CallerMemberName = callerMemberName!;
		}
	} // class CoreValueConverterCannotConvertException
} // ns
