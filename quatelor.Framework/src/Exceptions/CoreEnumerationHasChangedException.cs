using System;

using quatelor.Framework.Resources;

namespace quatelor.Framework.Exceptions
{
    /// <summary>
    ///     This class defines the exception which is thrown, when collection, which is processed currently, has been changed.
    /// </summary>
    public class CoreEnumerationHasChangedException : InvalidOperationException
    {
        /// <summary>
        ///     Creates a new instance of the <see cref="CoreEnumerationHasChangedException"/>.
        /// </summary>
        public CoreEnumerationHasChangedException()
            : base(CoreErrorMessages.EnumerationHasChanged)
        {
        }

        /// <summary>
        ///     Creates a new instance of the <see cref="CoreEnumerationHasChangedException"/>.
        /// </summary>
        /// <param name="innerException">
        ///     The exception instance that caused the current exception.
        /// </param>
        public CoreEnumerationHasChangedException(Exception innerException)
            : base(CoreErrorMessages.EnumerationHasChanged, innerException)
        {
        }
    }
}
