using quatelor.Framework.Fluent;

namespace quatelor.Framework.Delegates
{
    /// <summary>
    /// Configures the options of a result reader resolver.
    /// </summary>
    [System.CLSCompliant(true)]
    public delegate void procDataResultResolverConfigurator(IDataResultReaderResolverOptions options);
}
