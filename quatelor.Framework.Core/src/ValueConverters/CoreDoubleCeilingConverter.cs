/*
 * Rounds a double up with Math.Ceiling, so 1.2 becomes 2 and -1.2 becomes -1; NaN and infinities
 * pass through unchanged.
 */
using System;
using System.Globalization;

namespace quatelor.Framework.ValueConverters
{
    public sealed class CoreDoubleCeilingConverter : CoreValueConverter<double, double>, ICoreDoubleCeilingConverter
    {
        #region Methods

        public override double Convert(double value, CultureInfo? culture = null, object? parameter = null)
        {
            return Math.Ceiling(value);
        }

        #endregion
    }
}
