using System;

namespace quatelor.Framework.Components
{
    /// <summary>
    /// Derives product and event codes from their names: the same name always gives the same
    /// non-negative code, in every process. Names are compared case-sensitively.
    /// </summary>
    internal sealed class CoreLoggingEventCodeProvider : ICoreLoggingEventCodeProvider
    {
        public StringComparer ProductNameComparer => StringComparer.Ordinal;

        public StringComparer EventNameComparer => StringComparer.Ordinal;

        public int GetProductCode(string productName) => GetCode(productName ?? throw new ArgumentNullException(nameof(productName)));

        public int GetEventCode(string eventName) => GetCode(eventName ?? throw new ArgumentNullException(nameof(eventName)));

        /// <summary>
        /// FNV-1a over the UTF-16 code units, cut to 31 bits.
        /// </summary>
        private static int GetCode(string name)
        {
            uint hash = 2166136261;
            foreach (char c in name)
            {
                hash = (hash ^ c) * 16777619;
            }

            return (int)(hash & 0x7FFFFFFF);
        }
    }
}
