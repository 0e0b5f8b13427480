using System;
using System.Data;
using System.Reflection;
using quatelor.Framework.Delegates;

namespace quatelor.Framework.Fluent
{
    /// <summary>
    /// Represents the result reader options for a connection type.
    /// </summary>
    [System.CLSCompliant(true)]
    public interface IDataResultReaderResolverConnectionOptions : IDataResultReaderResolverConnectionTypeSelector
    {
        /// <summary>
        /// The connection type these readers are registered for.
        /// </summary>
        Type TypeOfConnection { get; }

        TypeInfo TypeInfoOfConnection { get; }

        /// <summary>
        /// Registers a reader for a result class and returns the options so calls can be chained.
        /// </summary>
        IDataResultReaderResolverConnectionOptions Read<TResult>(procDataResultReader<TResult> resultReader)
            where TResult : class;

        /// <summary>
        /// The delegate must be a reader for the given result type, which the signature cannot
        /// enforce.
        /// </summary>
        IDataResultReaderResolverConnectionOptions Read(Type typeOfResult, Delegate resultReader);
    }

    /// <summary>
    /// Represents the result reader options for a connection type.
    /// </summary>
    /// <typeparam name="TConnection">The type of the connection.</typeparam>
    [System.CLSCompliant(true)]
    public interface IDataResultReaderResolverConnectionOptions<TConnection> : IDataResultReaderResolverConnectionOptions,
        IDataResultReaderResolverConnectionTypeSelector
        where TConnection : class, IDbConnection
    {
        /// <summary>
        /// Hides the base method so chaining keeps the typed connection options.
        /// </summary>
        new IDataResultReaderResolverConnectionOptions<TConnection> Read<TResult>(procDataResultReader<TResult> resultReader)
            where TResult : class;

        /// <summary>
        /// Hides the base method; the same delegate rule applies.
        /// </summary>
        new IDataResultReaderResolverConnectionOptions<TConnection> Read(Type typeOfResult, Delegate resultReader);
    }
}
