using quatelor.Framework.Delegates;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components
{
    /// <summary>
    /// Represents a configurator for result reader resolvers.
    /// </summary>
    [System.CLSCompliant(true)]
    public interface IDataResultReaderResolverConfigurator
    {
        /// <summary>
        /// Runs the callback against the options and returns the configuration it produces.
        /// </summary>
        IDataResultReaderResolverConfiguration Configure(procDataResultResolverConfigurator configure);
    }
}
