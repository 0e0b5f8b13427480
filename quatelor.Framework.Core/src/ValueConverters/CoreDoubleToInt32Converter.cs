using System;
using System.Globalization;

namespace quatelor.Framework.ValueConverters
{
    /// <summary>
    /// Rounds to the nearest whole number; converting back widens the number again.
    /// </summary>
    public sealed class CoreDoubleToInt32Converter : CoreValueConverter<double, int>, ICoreDoubleToInt32Converter
    {
        public override bool CanConvertBack => true;

        public override int Convert(double value, CultureInfo culture = null, object parameter = null)
            => (int)Math.Round(value);

        public override double ConvertBack(int value, CultureInfo culture = null, object parameter = null)
            => value;
    }
}
