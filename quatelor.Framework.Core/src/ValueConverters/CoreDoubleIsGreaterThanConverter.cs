/*
 * Tests whether a double is above Comparand, or at least Comparand when OrEqual is set; with
 * Comparand 5, the value 5 yields false by default and true with OrEqual, and NaN always yields
 * false.
 */
using System.Globalization;

namespace quatelor.Framework.ValueConverters
{
    public sealed class CoreDoubleIsGreaterThanConverter : CoreValueConverter<double, bool>, ICoreDoubleIsGreaterThanConverter
    {
        #region ICoreDoubleIsGreaterThanConverter members

        public double Comparand { get; set; }

        public bool OrEqual { get; set; }

        #endregion

        #region Methods

        public override bool Convert(double value, CultureInfo? culture = null, object? parameter = null)
        {
            if (!OrEqual)
            {
                return value > Comparand;
            }
            else
            {
                return value >= Comparand;
            }
        }

        #endregion
    }
}
