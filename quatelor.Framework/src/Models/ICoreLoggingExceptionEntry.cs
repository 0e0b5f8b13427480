using System;

namespace quatelor.Framework.Models
{
	/// <summary>
	/// <para>
	/// Represents a logging entry that carries an exception.
	/// </para>
	/// </summary>
	public interface ICoreLoggingExceptionEntry : ICoreLoggingEntry
	{
		Exception Exception
		{
			get;
		}
	}
}
