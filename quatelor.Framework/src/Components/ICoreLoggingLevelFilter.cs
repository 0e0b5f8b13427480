using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

using quatelor.Framework.Enums;

namespace quatelor.Framework.Components
{

    /// <summary>
    /// ICoreLoggingLevelFilter
    /// </summary>
    public interface ICoreLoggingLevelFilter
    {

        #region Properties

        /// <summary> 
        /// IsReadOnly
        /// </summary>
        bool IsReadOnly { get; }

        #endregion

        #region Indexer

        /// <summary>
        /// this[]
        /// </summary>
        [IndexerName("IsEnabled")]
        public bool this[eCoreLoggingLevel level, eCorePriority5 priority] { get; }

        #endregion

        #region Public Methods

        /// <summary>
        /// TryGetProductSpecificFilter
        /// </summary>
        public bool TryGetProductSpecificFilter(string productName, int productCode, [MaybeNullWhen(false)] out ICoreLoggingLevelFilter filter);

        #endregion

    }

}
