/*
 * Adds a configurable Addend on Convert and subtracts it on ConvertBack; a NaN Addend disables
 * both directions, and both then throw.
 */
using System;
using System.Globalization;

namespace quatelor.Framework.ValueConverters
{
    public sealed class CoreDoubleAddConverter : CoreValueConverter<double, double>, ICoreDoubleAddConverter
    {
        #region Fields

        private bool _canConvert;
        private double _addend;

        #endregion

        #region Constructors

        public CoreDoubleAddConverter()
        {
            _addend = 0d; // Recommended default
            // A fresh instance can convert with Addend 0, so values pass through unchanged until
            // Addend is set.
            _canConvert = true; // Recommended default
        }

        #endregion

        #region ICoreDoubleAddConverter members

        public override bool CanConvert => _canConvert;
        public override bool CanConvertBack => _canConvert;
        public double Addend
        {
            get => _addend;
            set
            {
                _addend = value;
                // One flag serves both CanConvert and CanConvertBack, because a NaN Addend would
                // make every result NaN in either direction.
                _canConvert = !double.IsNaN(value);
            }
        }

        #endregion

        public override double Convert(double value, CultureInfo? culture = null, object? parameter = null)
        {
            if (!CanConvert)
                throw CreateCanNotConvertException(nameof(Convert));
            return value + Addend;
        }

        public override double ConvertBack(double value, CultureInfo? culture = null, object? parameter = null)
        {
            if (!CanConvertBack)
                throw CreateCanNotConvertBackException(nameof(ConvertBack));
            // Example: with Addend 2, Convert turns 5 into 7 and ConvertBack turns 7 back into 5.
            return value - Addend;
        }
    }
}
