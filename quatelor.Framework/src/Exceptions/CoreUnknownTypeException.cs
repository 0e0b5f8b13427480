/*
 * Reports a type that is not known, optionally naming the instance involved, and keeps both as
 * properties. The generic Create helpers pass typeof of their type argument to the matching
 * constructor. Every constructor builds its message through FormatMessage before the base
 * constructor runs.
 */
using System;
using System.Globalization;
using quatelor.Framework.Helpers;
using quatelor.Framework.Resources;
using JetBrains.Annotations;


namespace quatelor.Framework.Exceptions
{	public class CoreUnknownTypeException : Exception
	{
		/// <summary>
		/// Create&lt;T&gt;() equals new CoreUnknownTypeException(typeof(T)); the other overloads
		/// also pass the instance name, the inner exception or both.
		/// </summary>
		[NotNull] public static CoreUnknownTypeException Create<TInstance>()
		{	return new CoreUnknownTypeException(typeof(TInstance));
		}

		[NotNull] public static CoreUnknownTypeException Create<TInstance>([CanBeNull] Exception? innerException)
		{	return new CoreUnknownTypeException(typeof(TInstance), innerException);
		}

		[NotNull] public static CoreUnknownTypeException Create<TInstance>([NotNull] string instanceName)
		{	return new CoreUnknownTypeException(typeof(TInstance), instanceName);
		}

		[NotNull] public static CoreUnknownTypeException Create<TInstance>([NotNull] string instanceName, [CanBeNull] Exception? innerException)
		{	return new CoreUnknownTypeException(typeof(TInstance), instanceName, innerException);
		}

		/// <summary>
		/// A non-null instance name, even an empty one, selects the two-argument TypeUnknown2
		/// format; null selects TypeUnknown1, which holds only the prettified type name.
		/// </summary>
		[Pure]
		[NotNull]
		private static string FormatMessage([NotNull] Type type, [CanBeNull] string? instanceName)
		{	if (instanceName != null)
			{	return String.Format
				(	CultureInfo.CurrentCulture,
					CoreErrorMessages.TypeUnknown2_Format,
					CorePrettierNameHelper.ToPrettierString(type),
					instanceName
				);
			}
			return String.Format
			(	CultureInfo.CurrentCulture,
				CoreErrorMessages.TypeUnknown1_Format,
				CorePrettierNameHelper.ToPrettierString(type)
			);
		}

		[NotNull] public Type Type { get; }
		[CanBeNull] public string? InstanceName { get; }

		public CoreUnknownTypeException([NotNull] Type type)
		:	base(FormatMessage(type, null))
		{	Type = type;
			InstanceName = null;
		}

		public CoreUnknownTypeException([NotNull] Type type, [CanBeNull] Exception? innerException)
		:	base(FormatMessage(type, null), innerException)
		{	Type = type;
			InstanceName = null;
		}

		/// <summary>
		/// instanceName may be null here, and then the message and InstanceName match the type-only
		/// constructor.
		/// </summary>
		public CoreUnknownTypeException([NotNull] Type type, [CanBeNull] string instanceName)
		:	base(FormatMessage(type, instanceName))
		{	Type = type;
			InstanceName = instanceName;
		}

		public CoreUnknownTypeException([NotNull] Type type, [CanBeNull] string instanceName, Exception? innerException)
		:	base(FormatMessage(type, instanceName), innerException)
		{	Type = type;
			InstanceName = instanceName;
		}
	} // class CoreUnknownTypeException
} // ns
