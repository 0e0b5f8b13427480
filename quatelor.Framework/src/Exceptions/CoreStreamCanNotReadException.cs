/*
 * Argument exception that keeps the parameter name and the fixed StreamCanNotRead resource
 * message, optionally wrapping an inner exception.
 */
using System;
using quatelor.Framework.Resources;
using JetBrains.Annotations;


namespace quatelor.Framework.Exceptions
{	public class CoreStreamCanNotReadException : CoreArgumentException
	{	public CoreStreamCanNotReadException([InvokerParameterName] string paramName) : base(paramName, CoreErrorMessages.StreamCanNotRead) { }
		public CoreStreamCanNotReadException([InvokerParameterName] string paramName, Exception innerException) : base(paramName, CoreErrorMessages.StreamCanNotRead, innerException) { }
	}
} // ns
