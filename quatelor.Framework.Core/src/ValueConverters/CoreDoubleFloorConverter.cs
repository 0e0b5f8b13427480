/*
 * Rounds a double down with Math.Floor, so 1.8 becomes 1 and -1.2 becomes -2; NaN and infinities
 * pass through unchanged.
 */
using System;
using System.Globalization;

namespace quatelor.Framework.ValueConverters
{
    public sealed class CoreDoubleFloorConverter : CoreValueConverter<double, double>, ICoreDoubleFloorConverter
    {
        #region Methods

        public override double Convert(double value, CultureInfo? culture = null, object? parameter = null)
        {
            return Math.Floor(value);
        }

        #endregion
    }
}
