/*
 * Multi-value converter built from up to two delegates, one per direction. A direction exists
 * exactly when its delegate is non-null. CanConvert and CanConvertBack report this, and Convert
 * and ConvertBack check it before calling, throwing the base class's cannot-convert exceptions
 * otherwise. The two-argument constructor adapts delegates that ignore culture and parameter, then
 * passes them to the full constructor.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace quatelor.Framework.ValueConverters
{
    /// <summary>
    /// Multi-value converter whose directions are the given delegates; a direction without a
    /// delegate cannot be used.
    /// </summary>
    internal sealed class CoreRelayMultiValueConverter<TSourceValue, TTargetValue> : CoreMultiValueConverter<TSourceValue, TTargetValue>
    {
        private readonly Func<IReadOnlyList<TSourceValue>, CultureInfo, object, TTargetValue> _convert;
        private readonly Func<TTargetValue, CultureInfo, object, IReadOnlyList<TSourceValue>> _convertBack;

        public override bool CanConvert => _convert != null;

        public override bool CanConvertBack => _convertBack != null;

        /// <summary>
        /// A null delegate is passed on as null rather than wrapped. A wrapping lambda would never
        /// be null, so CanConvert or CanConvertBack would then report a direction that cannot run.
        /// </summary>
        internal CoreRelayMultiValueConverter(Func<IReadOnlyList<TSourceValue>, TTargetValue> convert, Func<TTargetValue, IReadOnlyList<TSourceValue>> convertBack)
            : this(convert is null ? null : (value, _, _) => convert(value), convertBack is null ? null : (value, _, _) => convertBack(value))
        {
        }

        internal CoreRelayMultiValueConverter(Func<IReadOnlyList<TSourceValue>, CultureInfo, object, TTargetValue> convert, Func<TTargetValue, CultureInfo, object, IReadOnlyList<TSourceValue>> convertBack)
        {
            _convert = convert;
            _convertBack = convertBack;
        }

        /// <summary>
        /// The throw expression raises the exception when no forward delegate was given.
        /// </summary>
        public override TTargetValue Convert(IReadOnlyList<TSourceValue> value, CultureInfo culture = null, object parameter = null)
            => _convert != null ? _convert(value, culture, parameter) : throw CreateCanNotConvertException();

        public override IReadOnlyList<TSourceValue> ConvertBack(TTargetValue value, CultureInfo culture = null, object parameter = null)
            => _convertBack != null ? _convertBack(value, culture, parameter) : throw CreateCanNotConvertBackException();
    }
}
