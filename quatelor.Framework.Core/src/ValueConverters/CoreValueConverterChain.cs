using System.Collections.Generic;

using quatelor.Framework.Helpers;

namespace quatelor.Framework.ValueConverters
{
    /// <summary>
    /// Provides a factory method for generating a value converter chain
    /// that links a number of value converters.
    /// </summary>
    internal static class CoreValueConverterChain
    {
        #region Internal Methods

        /// <summary>
        /// Creates a value converter chain from the specified set of value converters.
        /// </summary>
        /// <param name="converters">The set of value converters to link.</param>
        /// <returns>The resulting value converter chain.</returns>
        internal static ICoreValueConverter Create(IEnumerable<ICoreValueConverter> converters)
        {
            // The chain's source type comes from the first non-null converter and its target type
            // from the last. With no converters, both stay object.
            var valueConverters = new List<ICoreValueConverter>();
            var canConvert = true;
            var canConvertBack = true;
            var sourceValueType = typeof(object);
            var targetValueType = typeof(object);

            foreach (var valueConverter in converters)
            {
                // Null entries are skipped, so they neither affect the capabilities nor count as
                // the first element.
                if (valueConverter is null)
                    continue;

                // The chain can convert in a direction only if every member converter can convert
                // in that direction.
                canConvert &= valueConverter.CanConvert;
                canConvertBack &= valueConverter.CanConvertBack;

                if (valueConverters.Count == 0)
                {
                    sourceValueType = valueConverter.TypeOfSourceValue;
                }

                targetValueType = valueConverter.TypeOfTargetValue;
                valueConverters.Add(valueConverter);
            }

            // The type arguments are known only at run time, so the closed generic chain type is
            // built by reflection.
            var valueConverterChainType = typeof(CoreValueConverterChain<,>)
                .MakeGenericType(sourceValueType, targetValueType);

            var valueConverterChain = (ICoreValueConverter)valueConverterChainType
                .CreateInstance(valueConverters.ToArray(), canConvert, canConvertBack);

            return valueConverterChain;
        }

        #endregion
    }
}
