/*
 * IOException with the fixed StreamLengthIsFixed resource message, optionally wrapping an inner
 * exception.
 */
using System;
using System.IO;
using quatelor.Framework.Resources;


namespace quatelor.Framework.Exceptions
{	public class CoreStreamLengthIsFixedException : IOException
	{	public CoreStreamLengthIsFixedException() : base(CoreErrorMessages.StreamLengthIsFixed) { }
		public CoreStreamLengthIsFixedException(Exception innerException) : base(CoreErrorMessages.StreamLengthIsFixed, innerException) { }
	}
} // ns
