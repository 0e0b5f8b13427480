using System;
using quatelor.Framework.Resources;

namespace quatelor.Framework.Exceptions
{
	/// <summary>
	/// The exception that is thrown when a transaction must be present but is not.
	/// </summary>
	[CLSCompliant(true)]
	public class DataDbTransactionRequiredException : Exception
	{
		//constants

		/// <summary>
		/// Formats <see cref="DataErrorMessags.TransactionRequired"/>.
		/// </summary>
		private static string FormatMessage()
		{
			// The message takes no arguments, so every instance carries the same resource text.
			return DataErrorMessags.TransactionRequired;
		}

		//initialization

		/// <summary>
		/// Initializes the exception.
		/// </summary>
		public DataDbTransactionRequiredException()
			: base(FormatMessage())
		{
		}

		/// <summary>
		/// Initializes the exception with an inner exception.
		/// </summary>
		public DataDbTransactionRequiredException(Exception innerException)
			: base(FormatMessage(), innerException)
		{
		}
	}
}
