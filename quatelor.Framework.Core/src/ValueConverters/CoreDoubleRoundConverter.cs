/*
 * Rounds a value to a set number of decimals.
 */
using System;
using System.Globalization;

namespace quatelor.Framework.ValueConverters
{
    /// <summary>
    /// Rounds to DecimalPlaces digits after the point.
    /// </summary>
    public sealed class CoreDoubleRoundConverter : CoreValueConverter<double, double>, ICoreDoubleRoundConverter
    {
        public int DecimalPlaces { get; set; }

        /// <summary>
        /// Math.Round rounds midpoints to even, so 2.5 with 0 places gives 2; a DecimalPlaces
        /// outside 0 to 15 throws.
        /// </summary>
        public override double Convert(double value, CultureInfo culture = null, object parameter = null)
            => Math.Round(value, DecimalPlaces);
    }
}
