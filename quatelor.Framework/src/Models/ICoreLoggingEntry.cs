/*
 * Declares the read-only shape of a logging entry: the event, its time, caller context, tags,
 * binary data blocks, culture and string properties, with a session id inherited. Every member
 * here is get-only.
 */
using quatelor.Framework.Components;
using quatelor.Framework.MemberTemplates;
using System.Collections.Generic;
using System.Globalization;

namespace quatelor.Framework.Models
{
	/// <summary>
	/// <para>
	/// Represents the basic functionality of a logging entry (see <para>https://en.wikipedia.org/wiki/Logging_(computing)#Front_to_back</para>).
	/// </para>
	/// </summary>
	public interface ICoreLoggingEntry : ICoreLoggingSessionIdProperty
	{
		#region Properties

		ICoreLoggingEvent LoggingEvent
		{
			get;
		}

		CoreLoggingTime LoggingTime
		{
			get;
		}

		ICoreLoggingCallerInfo CallerInfo
		{
			get;
		}

		string[] Tags
		{
			get;
		}

		/// <summary>
		/// Jagged array: each element is a separate byte block.
		/// </summary>
		byte[][] Data
		{
			get;
		}

		CultureInfo CultureInfo
		{
			get;
		}

		IReadOnlyDictionary<string, string> Properties
		{
			get;
		}

		#endregion
	}
}
