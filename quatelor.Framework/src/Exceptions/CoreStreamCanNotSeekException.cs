/*
 * Argument exception that keeps the parameter name and the fixed StreamCanNotSeek resource
 * message, optionally wrapping an inner exception.
 */
using System;
using quatelor.Framework.Resources;
using JetBrains.Annotations;


namespace quatelor.Framework.Exceptions
{	public class CoreStreamCanNotSeekException : CoreArgumentException
	{	public CoreStreamCanNotSeekException([InvokerParameterName] string paramName) : base(paramName, CoreErrorMessages.StreamCanNotSeek) { }
		public CoreStreamCanNotSeekException([InvokerParameterName] string paramName, Exception innerException) : base(paramName, CoreErrorMessages.StreamCanNotSeek, innerException) { }
	}
} // ns
