/*
 * Declares lookup of a result reader for each connection type: a typed procDataResultReader in the
 * generic form, or a plain Delegate for a result type given at runtime.
 */
using System;
using quatelor.Framework.Delegates;

namespace quatelor.Framework.Components
{
    /// <summary>
    /// Represents a resolver for result readers.
    /// </summary>
    [System.CLSCompliant(true)]
    public interface IDataResultReaderResolver
    {
        procDataResultReader<TResult> Resolve<TResult>(Type typeOfConnection)
            where TResult : class;

        Delegate Resolve(Type typeOfConnection, Type typeOfResult);
    }
}
