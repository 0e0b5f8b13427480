/*
 * Tests whether a double equals Comparand, either exactly or within a tolerance set through
 * Variance.
 */
using System;
using System.Globalization;
using System.Linq;

namespace quatelor.Framework.ValueConverters
{
    public sealed class CoreDoubleEqualsConverter : CoreValueConverter<double, bool>, ICoreDoubleEqualsConverter
    {
        #region Fields

        private double _variance;
        private bool _useVariance;

        #endregion

        #region Constructors

        public CoreDoubleEqualsConverter()
        {
            _variance = 0d; // Recommended default
            _useVariance = false; // Computed from variance. Recommended default
        }

        #endregion

        #region ICoreDoubleEqualsConverter members

        public double Comparand { get; set; }

        public double Variance
        {
            get => _variance;
            set
            {
                // Only the magnitude is kept, so a Variance of -0.1 behaves like 0.1, and 0
                // switches back to exact comparison.
                var variance = Math.Abs(value);
                _variance = variance;
                _useVariance = variance != 0d;
            }
        }

        #endregion

        public override Boolean Convert(Double value, CultureInfo? culture = null, Object? parameter = null)
        {
            if (_useVariance)
                return Math.Abs(value - Comparand) <= Variance;
            return value == Comparand;
        }
    }
}
