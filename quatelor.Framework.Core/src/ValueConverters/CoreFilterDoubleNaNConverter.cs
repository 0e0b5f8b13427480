using System;
using System.Globalization;

namespace quatelor.Framework.ValueConverters
{
    /// <summary>
    /// Replaces NaN by Replacement; other values pass unchanged.
    /// </summary>
    public sealed class CoreFilterDoubleNaNConverter : CoreValueConverter<double, double>, ICoreFilterDoubleNaNConverter
    {
        public double Replacement { get; set; }

        public override double Convert(double value, CultureInfo culture = null, object parameter = null)
            => double.IsNaN(value) ? Replacement : value;
    }
}
