/*
 * Scales a value by Multiplier and reverses the scaling by division.
 */
using System;
using System.Globalization;

namespace quatelor.Framework.ValueConverters
{
    /// <summary>
    /// Multiplies by Multiplier; converting back divides, which needs a Multiplier other than 0.
    /// </summary>
    public sealed class CoreDoubleMultiplyConverter : CoreValueConverter<double, double>, ICoreDoubleMultiplyConverter
    {
        public double Multiplier { get; set; }

        /// <summary>
        /// With Multiplier 0 the division would give infinity or NaN, so converting back is
        /// refused. With Multiplier 2.5, 4 converts to 10 and 10 converts back to 4.
        /// </summary>
        public override bool CanConvertBack => Multiplier != 0;

        public override double Convert(double value, CultureInfo culture = null, object parameter = null)
            => value * Multiplier;

        public override double ConvertBack(double value, CultureInfo culture = null, object parameter = null)
            => CanConvertBack ? value / Multiplier : throw CreateCanNotConvertBackException(nameof(ConvertBack));
    }
}
