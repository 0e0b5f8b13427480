/*
 * FormatException with the fixed TimeSourceDifferent resource message, optionally wrapping an
 * inner exception.
 */
using System;
using quatelor.Framework.Resources;


namespace quatelor.Framework.Exceptions
{	public class CoreTimeSourceException : FormatException
	{	public CoreTimeSourceException() : base(CoreErrorMessages.TimeSourceDifferent) { }
		public CoreTimeSourceException(Exception innerException) : base(CoreErrorMessages.TimeSourceDifferent, innerException) { }
	}
} // ns
