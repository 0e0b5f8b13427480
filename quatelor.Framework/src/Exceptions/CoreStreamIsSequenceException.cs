/*
 * IOException with the fixed StreamIsSequence resource message, optionally wrapping an inner
 * exception.
 */
using System;
using System.IO;
using quatelor.Framework.Resources;


namespace quatelor.Framework.Exceptions
{	public class CoreStreamIsSequenceException : IOException
	{	public CoreStreamIsSequenceException() : base(CoreErrorMessages.StreamIsSequence) { }
		public CoreStreamIsSequenceException(Exception innerException) : base(CoreErrorMessages.StreamIsSequence, innerException) { }
	}
} // ns
