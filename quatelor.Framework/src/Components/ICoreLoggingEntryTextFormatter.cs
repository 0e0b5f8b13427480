using System.IO;

using quatelor.Framework.Models;

namespace quatelor.Framework.Components
{

    /// <summary>
    /// ICoreLoggingEntryTextFormatter
    /// </summary>
    public interface ICoreLoggingEntryTextFormatter
    {

        #region Public Methods

        /// <summary>
        /// Append
        /// </summary>
        void Append(TextWriter writer, ICoreLoggingMessageEntry entry);

        /// <summary>
        /// Append
        /// </summary>
        void Append(TextWriter writer, ICoreLoggingExceptionEntry entry);

        /// <summary>
        /// Append
        /// </summary>
        void Append(TextWriter writer, ICoreLoggingExceptionMessageEntry entry);

        #endregion

    }

}
