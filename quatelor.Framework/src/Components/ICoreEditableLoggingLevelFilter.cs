/*
 * Declares a writable logging-level filter: an enable flag per level and priority pair, bulk
 * reset, enable and disable, minimum setters, and product-specific sub-filters.
 */
using quatelor.Framework.Enums;
using quatelor.Framework.Models;
using System.Runtime.CompilerServices;

namespace quatelor.Framework.Components
{
    public interface ICoreEditableLoggingLevelFilter : ICoreLoggingLevelFilter
    {
        /// <summary>
        /// IndexerName exposes this indexer as IsEnabled instead of Item to reflection and other
        /// .NET languages; new redeclares it with both get and set.
        /// </summary>
        [IndexerName("IsEnabled")]
        new bool this[eCoreLoggingLevel level, eCorePriority5 priority]
        {
            get;
            set;
        }

        ICoreEditableLoggingLevelFilter GetProductSpecificFilter(string productName, int productCode);

        void ResetAll();
        void EnableAll();
        void DisableAll();

        void SetMinLevel(eCoreLoggingLevel level);
        void SetMinPriority(eCorePriority5 priority);
    }
}
