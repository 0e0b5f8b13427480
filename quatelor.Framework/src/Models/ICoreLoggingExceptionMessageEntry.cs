using System;

namespace quatelor.Framework.Models
{
	/// <summary>
	/// <para>
	/// Represents a logging entry that carries an exception and a message text.
	/// </para>
	/// </summary>
	public interface ICoreLoggingExceptionMessageEntry : ICoreLoggingEntry
	{
		Exception Exception
		{
			get;
		}

		string Message
		{
			get;
		}
	}
}
