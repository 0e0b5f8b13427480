using System;
using System.Data;
using System.Globalization;
using quatelor.Framework.Resources;

namespace quatelor.Framework.Exceptions
{
	/// <summary>
	/// The exception that is thrown when a required <see cref="IsolationLevel"/> must be present but is not.
	/// </summary>
	[CLSCompliant(true)]
	public class DataDbIsolationLevelRequiredException : Exception
	{
		//constants

		/// <summary>
		/// Formats <see cref="DataErrorMessags.IsolationLevelRequired_Format0"/>
		/// or <see cref="DataErrorMessags.IsolationLevelRequired_Format1"/>
		/// if <paramref name="currentIsolationLevel"/> is a value or not.
		/// </summary>
		private static string FormatMessage(IsolationLevel requiredIsolationLevel, IsolationLevel? currentIsolationLevel)
		{
			// A null current level picks the one-argument format; otherwise both levels are
			// passed, required first, current second.
			return currentIsolationLevel == null
				? string.Format(CultureInfo.CurrentCulture, DataErrorMessags.IsolationLevelRequired_Format0, requiredIsolationLevel)
				: string.Format(CultureInfo.CurrentCulture, DataErrorMessags.IsolationLevelRequired_Format1, requiredIsolationLevel, currentIsolationLevel.Value);
		}

		//initialization

		/// <summary>
		/// Initializes the exception using the required and current isolation level.
		/// </summary>
		public DataDbIsolationLevelRequiredException(IsolationLevel requiredIsolationLevel, IsolationLevel? currentIsolationLevel = null)
			: base(FormatMessage(requiredIsolationLevel, currentIsolationLevel))
		{
			RequiredIsolationLevel = requiredIsolationLevel;
			CurrentIsolationLevel = currentIsolationLevel;
		}

		/// <summary>
		/// Initializes the exception using the required and current isolation level.
		/// </summary>
		public DataDbIsolationLevelRequiredException(IsolationLevel requiredIsolationLevel, IsolationLevel? currentIsolationLevel, Exception innerException)
			: base(FormatMessage(requiredIsolationLevel, currentIsolationLevel), innerException)
		{
			RequiredIsolationLevel = requiredIsolationLevel;
			CurrentIsolationLevel = currentIsolationLevel;
		}

		/// <summary>
		/// Initializes the exception using the required isolation level.
		/// </summary>
		public DataDbIsolationLevelRequiredException(IsolationLevel requiredIsolationLevel, Exception innerException)
			: base(FormatMessage(requiredIsolationLevel, null), innerException)
		{
			RequiredIsolationLevel = requiredIsolationLevel;
			// This overload is for cases where no current level is known, so the property is
			// explicitly null.
			CurrentIsolationLevel = null;
		}

		//properties

		/// <summary>
		/// The required isolation level,
		/// </summary>
		public IsolationLevel RequiredIsolationLevel
		{
			get;
		}

		/// <summary>
		/// Holsd the current isolation level (or <see langword="null"/>).
		/// </summary>
		public IsolationLevel? CurrentIsolationLevel { get; }
	}
}
