using System.Globalization;

using quatelor.Framework.ValueConverters;

using System;
using System.Collections.Generic;

namespace quatelor.Framework.Components
{
    /// <summary>
    /// ICoreMultiValueConverterFactory
    /// </summary>
    public interface ICoreMultiValueConverterFactory
    {

        /// <summary>
        /// ConvertOnly
        /// </summary>
        ICoreMultiValueConverter<TSourceValue, TTargetValue> ConvertOnly<TSourceValue, TTargetValue>(Func<IReadOnlyList<TSourceValue>, TTargetValue> convert);

        /// <summary>
        /// ConvertOnly
        /// </summary>
        ICoreMultiValueConverter<TSourceValue, TTargetValue> ConvertOnly<TSourceValue, TTargetValue>(Func<IReadOnlyList<TSourceValue>, CultureInfo, object?, TTargetValue> convert);

        /// <summary>
        /// ConvertBackOnly
        /// </summary>
        ICoreMultiValueConverter<TSourceValue, TTargetValue> ConvertBackOnly<TSourceValue, TTargetValue>(Func<TTargetValue, IReadOnlyList<TSourceValue>> convertBack);

        /// <summary>
        /// ConvertBackOnly
        /// </summary>
        ICoreMultiValueConverter<TSourceValue, TTargetValue> ConvertBackOnly<TSourceValue, TTargetValue>(Func<TTargetValue, CultureInfo, object?, IReadOnlyList<TSourceValue>> convertBack);

        /// <summary>
        /// TwoWay
        /// </summary>
        ICoreMultiValueConverter<TSourceValue, TTargetValue> TwoWay<TSourceValue, TTargetValue>(Func<IReadOnlyList<TSourceValue>, TTargetValue> convert, Func<TTargetValue, IReadOnlyList<TSourceValue>> convertBack);

        /// <summary>
        /// TwoWay
        /// </summary>
        ICoreMultiValueConverter<TSourceValue, TTargetValue> TwoWay<TSourceValue, TTargetValue>(Func<IReadOnlyList<TSourceValue>, CultureInfo, object?, TTargetValue> convert, Func<TTargetValue, CultureInfo, object?, IReadOnlyList<TSourceValue>> convertBack);

    }

}
