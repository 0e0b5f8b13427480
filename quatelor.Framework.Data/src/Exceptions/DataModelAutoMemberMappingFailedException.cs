using System;
using System.Globalization;
using quatelor.Framework.Resources;

namespace quatelor.Framework.Exceptions
{
	/// <summary>
	/// The exception that is thrown when a model mapping which automatically uses member is not possible
	/// because the some members of the source type does not correspond to memebrs of the target type.
	/// </summary>
	[CLSCompliant(true)]
	public class DataModelAutoMemberMappingFailedException : MemberAccessException
	{
		//constants

		/// <summary>
		/// Formats <see cref="DataErrorMessags.DataModelAutoMemberMappingFailed_Format"/>.
		/// </summary>
		private static string FormatMessage(string memberName, Type sourceType, Type targetType)
		{
			// Namespace and name are passed separately, so the format can show the full type name;
			// both types must be non-null or building the message fails.
			return string.Format(CultureInfo.CurrentCulture, DataErrorMessags.DataModelAutoMemberMappingFailed_Format
				, new object[] { memberName, sourceType.Namespace, sourceType.Name, targetType.Namespace, targetType.Name }
			);
		}

		//initialization

		/// <summary>
		/// Creates a new exception using parameters.
		/// </summary>
		public DataModelAutoMemberMappingFailedException(string memberName, Type sourceType, Type targetType)
			: base(FormatMessage(memberName, sourceType, targetType))
		{
			// The values are kept as properties so callers can inspect the failed mapping without
			// parsing the message.
			MemberName = memberName;
			SourceType = sourceType;
			TargetType = targetType;
		}

		/// <summary>
		/// Creates a new exception with an inner exception.
		/// </summary>
		public DataModelAutoMemberMappingFailedException(string memberName, Type sourceType, Type targetType, Exception innerException)
			: base(FormatMessage(memberName, sourceType, targetType), innerException)
		{
			MemberName = memberName;
			SourceType = sourceType;
			TargetType = targetType;
		}

		//properties

		/// <summary>
		/// Gs the member name
		/// </summary>
		public string MemberName
		{
			get;
		}

		/// <summary>
		/// Gets the source type
		/// </summary>
		public Type SourceType
		{
			get;
		}

		/// <summary>
		/// Gets the target type
		/// </summary>
		public Type TargetType
		{
			get;
		}
	}
}
