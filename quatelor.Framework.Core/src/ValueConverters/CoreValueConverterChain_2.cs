using System;
using System.Globalization;

using quatelor.Framework.Exceptions;

namespace quatelor.Framework.ValueConverters
{
    /// <summary>
    /// Contains a composite of multiple value converters as one value converter.
    /// </summary>
    /// <typeparam name="TSourceValue">Type of the input value from which to convert.</typeparam>
    /// <typeparam name="TTargetValue">Type of the output value to which to convert.</typeparam>
    internal sealed class CoreValueConverterChain<TSourceValue, TTargetValue>
        : CoreValueConverter<TSourceValue, TTargetValue>
    {
        #region Private Members

        /// <summary>
        /// Kept in order from source to target; Convert walks it forwards and ConvertBack walks it
        /// backwards.
        /// </summary>
        private readonly ICoreValueConverter[] _valueConverters;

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
        internal CoreValueConverterChain(
            ICoreValueConverter[] valueConverters, bool canConvert, bool canConvertBack)
        {
            CanConvert = canConvert;
            CanConvertBack = canConvertBack;
            _valueConverters = valueConverters;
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
            var result = (object)value;
            // Each step goes through ConvertObject, so a value whose type does not match the next
            // step's source type is replaced by that type's default instead of raising an error.
            for (int i = 0, n = _valueConverters.Length; i < n; i++)
            {
                result = _valueConverters[i].ConvertObject(result, culture, parameter);
            }

            // An empty chain returns its input unchanged. This cast throws if the last step
            // produces something other than TTargetValue.
            return (TTargetValue)result;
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
            var result = (object)value;
            // Walks the converters in reverse order so that each step undoes the step that ran
            // after it in Convert.
            for (var i = _valueConverters.Length - 1; i >= 0; i--)
            {
                result = _valueConverters[i].ConvertObjectBack(result, culture, parameter);
            }

            return (TSourceValue)result;
        }

        #endregion
    }
}
