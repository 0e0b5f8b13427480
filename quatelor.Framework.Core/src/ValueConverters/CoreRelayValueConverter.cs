/*
 * Converter built from up to two optional delegates, one per direction. CanConvert and
 * CanConvertBack report which delegates are present, and Convert or ConvertBack throws the base
 * class's cannot-convert exception when its delegate is null.
 */
using System;
using System.Globalization;

namespace quatelor.Framework.ValueConverters
{
    /// <summary>
    /// Converter whose directions are the given delegates; a direction without a delegate cannot
    /// be used.
    /// </summary>
    internal sealed class CoreRelayValueConverter<TSourceValue, TTargetValue> : CoreValueConverter<TSourceValue, TTargetValue>
    {
        private readonly Func<TSourceValue, CultureInfo, object, TTargetValue> _convert;
        private readonly Func<TTargetValue, CultureInfo, object, TSourceValue> _convertBack;

        public override bool CanConvert => _convert != null;

        public override bool CanConvertBack => _convertBack != null;

        /// <summary>
        /// A null delegate stays null instead of being wrapped, so the Can properties still see the
        /// missing direction. The wrappers drop culture and parameter.
        /// </summary>
        internal CoreRelayValueConverter(Func<TSourceValue, TTargetValue> convert, Func<TTargetValue, TSourceValue> convertBack)
            : this(convert is null ? null : (value, _, _) => convert(value), convertBack is null ? null : (value, _, _) => convertBack(value))
        {
        }

        internal CoreRelayValueConverter(Func<TSourceValue, CultureInfo, object, TTargetValue> convert, Func<TTargetValue, CultureInfo, object, TSourceValue> convertBack)
        {
            _convert = convert;
            _convertBack = convertBack;
        }

        /// <summary>
        /// Culture and parameter are passed through as given, including the null defaults.
        /// </summary>
        public override TTargetValue Convert(TSourceValue value, CultureInfo culture = null, object parameter = null)
            => _convert != null ? _convert(value, culture, parameter) : throw CreateCanNotConvertException();

        public override TSourceValue ConvertBack(TTargetValue value, CultureInfo culture = null, object parameter = null)
            => _convertBack != null ? _convertBack(value, culture, parameter) : throw CreateCanNotConvertBackException();
    }
}
