using System;
using System.Globalization;

using quatelor.Framework.Exceptions;

namespace quatelor.Framework.ValueConverters
{
    /// <summary>
    /// Contains a step in a chain of conversion steps as a value converter.
    /// </summary>
    /// <typeparam name="TSourceValue">Type of the initial input value from which to convert.</typeparam>
    /// <typeparam name="TIntermediate">Type of the output value of the chain step.</typeparam>
    /// <typeparam name="TTargetValue">Type of the final output value to which to convert.</typeparam>
    internal sealed class CoreValueConverterChainStep<TSourceValue, TIntermediate, TTargetValue>
        : CoreValueConverter<TSourceValue, TTargetValue>
    {
        #region Private Members

        private readonly ICoreValueConverter<TSourceValue, TIntermediate> _previousValueConverter;
        private readonly ICoreValueConverter<TIntermediate, TTargetValue> _currentValueConverter;

        #endregion

        #region Public Properties (Implementation of abstract methods)

        public override bool CanConvert
        {
            get;
        }

        public override bool CanConvertBack
        {
            get;
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Creates a new instance.
        /// </summary>
        internal CoreValueConverterChainStep(
            ICoreValueConverter<TSourceValue, TIntermediate> previousValueConverter,
            ICoreValueConverter<TIntermediate, TTargetValue> currentValueConverter)
        {
            // Composes exactly two typed converters. Unlike the array chain, the intermediate
            // value stays strongly typed and is never boxed.
            _previousValueConverter = previousValueConverter;
            _currentValueConverter = currentValueConverter;

            // Computed once here. A capability change in either converter after construction is
            // not reflected.
            CanConvert = previousValueConverter.CanConvert && currentValueConverter.CanConvert;
            CanConvertBack = previousValueConverter.CanConvertBack && currentValueConverter.CanConvertBack;
        }

        #endregion

        #region Public Methods (Implementation of abstract methods)

        /// <inheritdoc />
        public override TTargetValue Convert(TSourceValue value,
			CultureInfo culture = null, object parameter = null)
        {
            // First check if the value converter is available
            if (!CanConvert)
            {
                throw CreateCanNotConvertException(nameof(Convert));
            }

            // Then perform the conversion
            var resultOfPreviousConverter = _previousValueConverter.Convert(value, culture, parameter);
            // The culture and parameter are passed unchanged to both converters.
            return _currentValueConverter.Convert(resultOfPreviousConverter, culture, parameter);
        }

        /// <inheritdoc />
        public override TSourceValue ConvertBack(TTargetValue value,
            CultureInfo culture = null, object parameter = null)
        {
            // First check if the value converter is available
            if (!CanConvertBack)
            {
                throw CreateCanNotConvertBackException(nameof(ConvertBack));
            }

            // Then perform the conversion
            var resultOfCurrentConverter = _currentValueConverter.ConvertBack(value, culture, parameter);
            // The current converter is undone first, then the previous one: the reverse of the
            // order used in Convert.
            return _previousValueConverter.ConvertBack(resultOfCurrentConverter, culture, parameter);
        }

        #endregion
    }
}
