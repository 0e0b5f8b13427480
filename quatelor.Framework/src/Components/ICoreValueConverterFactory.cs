/*
 * Declares a factory that builds typed value converters from delegates, one-way in either
 * direction or two-way, and exposes a factory for multi-value converters.
 */
namespace quatelor.Framework.Components
{
    using quatelor.Framework.Fluent;
    using quatelor.Framework.ValueConverters;

    public interface ICoreValueConverterFactory : ICoreValueConverterChainInitiator
    {
        /// <summary>
        /// The new modifier hides a same-named member of the inherited interface and narrows its
        /// type to ICoreMultiValueConverterFactory.
        /// </summary>
        new ICoreMultiValueConverterFactory MultiValueConverter { get; }

        ICoreValueConverter<TSourceValue, TTargetValue> ConvertOnly<TSourceValue, TTargetValue>(System.Func<TSourceValue, TTargetValue> convert);

        /// <summary>
        /// Each direction also has a form whose delegate receives a CultureInfo and an object
        /// argument as well, so a conversion can depend on culture and on a caller-supplied value.
        /// </summary>
        ICoreValueConverter<TSourceValue, TTargetValue> ConvertOnly<TSourceValue, TTargetValue>(
            System.Func<TSourceValue, System.Globalization.CultureInfo, object, TTargetValue> convert);

        ICoreValueConverter<TSourceValue, TTargetValue> ConvertBackOnly<TSourceValue, TTargetValue>(System.Func<TTargetValue, TSourceValue> convertBack);

        ICoreValueConverter<TSourceValue, TTargetValue> ConvertBackOnly<TSourceValue, TTargetValue>(
            System.Func<TTargetValue, System.Globalization.CultureInfo, object, TSourceValue> convertBack);

        ICoreValueConverter<TSourceValue, TTargetValue> TwoWay<TSourceValue, TTargetValue>(System.Func<TSourceValue, TTargetValue> convert,
            System.Func<TTargetValue, TSourceValue> convertBack);

        ICoreValueConverter<TSourceValue, TTargetValue> TwoWay<TSourceValue, TTargetValue>(
            System.Func<TSourceValue, System.Globalization.CultureInfo, object, TTargetValue> convert,
            System.Func<TTargetValue, System.Globalization.CultureInfo, object, TSourceValue> convertBack);
    }
}
