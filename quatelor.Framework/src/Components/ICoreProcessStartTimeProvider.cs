using System;

using quatelor.Framework.Models;

namespace quatelor.Framework.Components
{

    /// <summary>
    /// ICoreProcessStartTimeProvider
    /// </summary>
    public interface ICoreProcessStartTimeProvider
    {

        /// <summary>
        /// Initialize
        /// </summary>
        void Initialize();

        /// <summary>
        /// StartTime
        /// </summary>
        DateTime StartTime { get; }

    }

}
