using System;
using quatelor.Framework.Resources;

namespace quatelor.Framework.Exceptions
{
	/// <summary>
	/// The exception that is thrown when a transaction is present but must not.
	/// </summary>
	[CLSCompliant(true)]
	public class DataDbTransactionNotAllowedException : Exception
	{
		//constants

		/// <summary>
		/// Formats <see cref="DataErrorMessags.TransactionNotAllowed"/>.
		/// </summary>
		private static string FormatMessage()
		{
			// The message takes no arguments, so every instance carries the same resource text.
			return DataErrorMessags.TransactionNotAllowed;
		}

		//initialization

		/// <summary>
		/// Initializes the exception.
		/// </summary>
		public DataDbTransactionNotAllowedException()
			: base(FormatMessage())
		{
		}

		/// <summary>
		/// Initializes the exception with an inner exception.
		/// </summary>
		public DataDbTransactionNotAllowedException(Exception innerException)
			: base(FormatMessage(), innerException)
		{
		}
	}
}
