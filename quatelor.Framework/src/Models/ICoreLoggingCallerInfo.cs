using System.Diagnostics;
using System.Globalization;
using System.IO;

namespace quatelor.Framework.Models
{
	/// <summary>
	/// <para>
	/// Represents the basic functionality of info about the caller's context of logging.
	/// </para>
	/// </summary>
	public interface ICoreLoggingCallerInfo
	{
		#region Properties

		/// <summary>
		/// Captured at logging time; this can cost time on frequent calls.
		/// </summary>
		StackTrace StackTrace
		{
			get;
		}

		StackFrame StackFrame
		{
			get;
		}

		string TypeName
		{
			get;
		}

		string MemberName
		{
			get;
		}

		string FilePath
		{
			get;
		}

		/// <summary>
		/// Null when no line number is known.
		/// </summary>
		int? FileLineNumber
		{
			get;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Formats this caller info as text for the given culture.
		/// </summary>
		TextReader CreateTextReader(CultureInfo cultureInfo);

		#endregion
	}
}
