/*
 * Tests whether a double is below Comparand, or at most Comparand when OrEqual is set; with
 * Comparand 5, the value 5 yields true only with OrEqual, and NaN always yields false.
 */
using System.Globalization;

namespace quatelor.Framework.ValueConverters
{
    public sealed class CoreDoubleIsLessThanConverter : CoreValueConverter<double, bool>, ICoreDoubleIsLessThanConverter
    {
        #region ICoreDoubleIsLessThanConverter members

        public double Comparand { get; set; }

        public bool OrEqual { get; set; }

        #endregion

        public override bool Convert(double value, CultureInfo? culture = null, object? parameter = null)
        {
            if (!OrEqual)
            {
                return value < Comparand;
            }
            else
            {
                return value <= Comparand;
            }
        }
    }
}
