/*
 * Thrown by a value converter that cannot convert back. It records the converter type, the source
 * and target types and the name of the calling member. All four go into one resource message, with
 * the types rendered by CorePrettierNameHelper.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using quatelor.Framework.Helpers;
using quatelor.Framework.Resources;
using JetBrains.Annotations;


namespace quatelor.Framework.Exceptions
{	public class CoreValueConverterCannotConvertBackException : NotSupportedException
	{
		/// <summary>
		/// The type checks throw ArgumentNullException from inside the base constructor call.
		/// callerMemberName is not checked; an explicit null leaves its place in the message empty.
		/// </summary>
		[Pure]
		private static string FormatMessage([NotNull] Type typeOfValueConverter, [NotNull] string callerMemberName, [NotNull] Type sourceType, [NotNull] Type targetType)
		{	if (typeOfValueConverter == null) { throw new ArgumentNullException(nameof(typeOfValueConverter)); }
			if (sourceType == null) { throw new ArgumentNullException(nameof(sourceType)); }
			if (targetType == null) { throw new ArgumentNullException(nameof(targetType)); }
			return String.Format
			(	CultureInfo.CurrentCulture,
				CoreErrorMessages.ValueConverterCannotConvertBack,
				CorePrettierNameHelper.ToPrettierString(typeOfValueConverter),
				callerMemberName,
				CorePrettierNameHelper.ToPrettierString(sourceType),
				CorePrettierNameHelper.ToPrettierString(targetType)
			);
		}

		[NotNull] public Type TypeOfValueConverter { get; }
		[NotNull] public Type SourceType { get; }
		[NotNull] public Type TargetType { get; }
		[NotNull] public string CallerMemberName { get; }

		/// <summary>
		/// When callerMemberName is omitted, the CallerMemberName attribute supplies the calling
		/// member's name, for example ConvertBack when the exception is created inside a method of
		/// that name.
		/// </summary>
		public CoreValueConverterCannotConvertBackException([NotNull] Type typeOfValueConverter, [NotNull] Type sourceType, [NotNull] Type targetType, [CanBeNull, CallerMemberName] string callerMemberName = null)
		:	base(FormatMessage(typeOfValueConverter, callerMemberName!, sourceType, targetType))
		{	TypeOfValueConverter = typeOfValueConverter;
			SourceType = sourceType;
			TargetType = targetType;
			CallerMemberName = callerMemberName!;
		}

		public CoreValueConverterCannotConvertBackException([NotNull] Type typeOfValueConverter, [NotNull] Type sourceType, [NotNull] Type targetType, [NotNull] Exception innerException, [CanBeNull, CallerMemberName] string callerMemberName = null)
		:	base(FormatMessage(typeOfValueConverter, callerMemberName!, sourceType, targetType), innerException)
		{	TypeOfValueConverter = typeOfValueConverter;
			SourceType = sourceType;
			TargetType = targetType;
			CallerMemberName = callerMemberName!;
		}
	} // class CoreValueConverterCannotConvertBackException
} // ns
