/*
 * Reports that a static member is not supported, naming it in a resource-formatted message and
 * keeping the MemberInfo.
 */
using System;
using System.Globalization;
using System.Reflection;
using quatelor.Framework.Resources;


namespace quatelor.Framework.Exceptions
{	public class CoreStaticMemberNotSupportedException : MemberAccessException
	{
		/// <summary>
		/// Runs inside the base constructor call, so a null member throws ArgumentNullException
		/// before the exception exists.
		/// </summary>
		private static string FormatMessage(MemberInfo member)
		{
			if (member == null) { throw new ArgumentNullException(nameof(member)); }
			return String.Format(CultureInfo.CurrentCulture, CoreErrorMessages.StaticMemberNotSupported_Format, member.Name);
		}

		public MemberInfo Member { get; }

		public CoreStaticMemberNotSupportedException(MemberInfo member)
		:	base(FormatMessage(member))
		{	Member = member;
		}
	}
} // ns
