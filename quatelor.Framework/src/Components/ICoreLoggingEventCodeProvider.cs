using System;

namespace quatelor.Framework.Components
{
    /// <summary>
    /// ICoreLoggingEventCodeProvider
    /// </summary>
    public interface ICoreLoggingEventCodeProvider
    {

        /// <summary>
        /// ProductNameComparer
        /// </summary>
        StringComparer ProductNameComparer { get; }

        /// <summary>
        /// EventNameComparer
        /// </summary>
        StringComparer EventNameComparer { get; }

        /// <summary>
        /// GetProductCode
        /// </summary>
        int GetProductCode(string productName);

        /// <summary>
        /// GetEventCode
        /// </summary>
        int GetEventCode(string eventName);

    }

}
