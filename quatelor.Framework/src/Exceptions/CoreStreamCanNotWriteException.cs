/*
 * Argument exception that keeps the parameter name and the fixed StreamCanNotWrite resource
 * message, optionally wrapping an inner exception.
 */
using System;
using quatelor.Framework.Resources;
using JetBrains.Annotations;


namespace quatelor.Framework.Exceptions
{	public class CoreStreamCanNotWriteException : CoreArgumentException
	{	public CoreStreamCanNotWriteException([InvokerParameterName] string paramName) : base(paramName, CoreErrorMessages.StreamCanNotWrite) { }
		public CoreStreamCanNotWriteException([InvokerParameterName] string paramName, Exception innerException) : base(paramName, CoreErrorMessages.StreamCanNotWrite, innerException) { }
	}
} // ns
