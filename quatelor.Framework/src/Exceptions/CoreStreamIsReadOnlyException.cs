/*
 * IOException with the fixed StreamIsReadOnly resource message, optionally wrapping an inner
 * exception.
 */
using System;
using System.IO;
using quatelor.Framework.Resources;


namespace quatelor.Framework.Exceptions
{	public class CoreStreamIsReadOnlyException : IOException
	{	public CoreStreamIsReadOnlyException() : base(CoreErrorMessages.StreamIsReadOnly) { }
		public CoreStreamIsReadOnlyException(Exception innerException) : base(CoreErrorMessages.StreamIsReadOnly, innerException) { }
	}
} // ns
