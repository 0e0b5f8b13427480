/*
 * IOException with the fixed StreamIsWriteOnly resource message, optionally wrapping an inner
 * exception.
 */
using System;
using System.IO;
using quatelor.Framework.Resources;


namespace quatelor.Framework.Exceptions
{	public class CoreStreamIsWriteOnlyException : IOException
	{	public CoreStreamIsWriteOnlyException() : base(CoreErrorMessages.StreamIsWriteOnly) { }
		public CoreStreamIsWriteOnlyException(Exception innerException) : base(CoreErrorMessages.StreamIsWriteOnly, innerException) { }
	}
} // ns
