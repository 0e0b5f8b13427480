/*
 * Divides by Dividend on Convert and multiplies by it on ConvertBack; the last value assigned to
 * Dividend decides whether each direction is allowed.
 */
using System;
using System.Globalization;

namespace quatelor.Framework.ValueConverters
{
    public sealed class CoreDoubleDivideConverter : CoreValueConverter<double, double>, ICoreDoubleDivideConverter
    {
        #region Fields

        /// <summary>
        /// Both flags start false, so a new instance throws in both directions until Dividend is
        /// assigned.
        /// </summary>
        private bool _canConvert;
        private bool _canConvertBack;
        private double _dividend;

        #endregion

        #region ICoreDoubleDivideConverter members

        public override bool CanConvert => _canConvert;
        public override bool CanConvertBack => _canConvertBack;
        public double Dividend
        {
            get => _dividend;
            set
            {
                _dividend = value;
                _canConvertBack = !double.IsNaN(value);
                // Zero blocks only Convert, so with Dividend 0 ConvertBack still returns value *
                // 0, while NaN blocks both directions; for example, Dividend 4 turns 10 into 2.5
                // and back into 10.
                _canConvert = _canConvertBack && value != 0d;
            }
        }

        #endregion

        public override double Convert(double value, CultureInfo? culture = null, object? parameter = null)
        {
            if (!CanConvert)
                throw CreateCanNotConvertException(nameof(Convert));
            return value / Dividend;
        }

        public override double ConvertBack(double value, CultureInfo? culture = null, object? parameter = null)
        {
            if (!CanConvertBack)
                throw CreateCanNotConvertBackException(nameof(ConvertBack));
            return value * Dividend;
        }
    }
}
