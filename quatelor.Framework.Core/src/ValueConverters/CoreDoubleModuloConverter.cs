using System;
using System.Globalization;

namespace quatelor.Framework.ValueConverters
{
    /// <summary>
    /// Gives the remainder of the value divided by Dividend, which must not be 0.
    /// </summary>
    public sealed class CoreDoubleModuloConverter : CoreValueConverter<double, double>, ICoreDoubleModuloConverter
    {
        public double Dividend { get; set; }

        public override bool CanConvert => Dividend != 0;

        public override double Convert(double value, CultureInfo culture = null, object parameter = null)
            => CanConvert ? value % Dividend : throw CreateCanNotConvertException(nameof(Convert));
    }
}
