/*
 * Reports whether a double is NaN; double.IsNaN is needed because NaN compares unequal to itself,
 * so value == double.NaN is always false.
 */
using System;
using System.Globalization;

namespace quatelor.Framework.ValueConverters
{
    public sealed class CoreDoubleIsNaNConverter : CoreValueConverter<double, bool>, ICoreDoubleIsNaNConverter
    {
        #region Methods

        public override bool Convert(double value, CultureInfo? culture = null, object? parameter = null)
        {
            return double.IsNaN(value);
        }

        #endregion
    }
}
