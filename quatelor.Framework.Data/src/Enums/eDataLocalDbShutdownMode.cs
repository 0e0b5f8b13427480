using System;

namespace quatelor.Framework.Enums
{
    /// <summary>
    /// Represents the shutdown modes of a local database.
    /// </summary>
    [Flags]
    [System.CLSCompliant(true)]
    public enum eDataLocalDbShutdownMode
    {
        /// <summary>
        /// Zero is the plain shutdown; as a flags enum it is the value when no other bit is set.
        /// </summary>
        Shutdown            = 0,
        /// <summary>
        /// Single bit, so it can be combined with the no-wait flag, e.g. 1 | 2 = 3.
        /// </summary>
        ShutdownKillProcess = 1,
        ShutdownWithNoWait  = 2,
    }
}
