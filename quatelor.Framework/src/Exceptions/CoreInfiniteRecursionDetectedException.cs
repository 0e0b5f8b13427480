using System;

using quatelor.Framework.Resources;

namespace quatelor.Framework.Exceptions
{
    /// <summary>
    ///     This class defines the exception which is thrown when an infinite recursion has been detected.
    /// </summary>
    public class CoreInfiniteRecursionDetectedException : InvalidOperationException
    {
        /// <summary>
        ///     Creates a new instance of the <see cref="CoreInfiniteRecursionDetectedException"/>.
        /// </summary>
        public CoreInfiniteRecursionDetectedException()
            : base(CoreErrorMessages.InfiniteRecursionDetected)
        {
        }
    }
}
