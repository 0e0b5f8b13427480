/*
 * Shifts a value down by Subtrahend, and back up when converting back.
 */
using System;
using System.Globalization;

namespace quatelor.Framework.ValueConverters
{
    /// <summary>
    /// Subtracts Subtrahend; converting back adds it again.
    /// </summary>
    public sealed class CoreDoubleSubtractConverter : CoreValueConverter<double, double>, ICoreDoubleSubtractConverter
    {
        public double Subtrahend { get; set; }

        /// <summary>
        /// Both directions always work, so converting back is declared possible: with Subtrahend 3,
        /// 10 converts to 7 and 7 converts back to 10.
        /// </summary>
        public override bool CanConvertBack => true;

        public override double Convert(double value, CultureInfo culture = null, object parameter = null)
            => value - Subtrahend;

        public override double ConvertBack(double value, CultureInfo culture = null, object parameter = null)
            => value + Subtrahend;
    }
}
