/*
 * Tests whether a double lies between LowerBound and UpperBound; a flag makes each end inclusive
 * or exclusive, and both ends are inclusive by default.
 */
using System;
using System.Globalization;

namespace quatelor.Framework.ValueConverters
{
    public sealed class CoreDoubleIsBetweenConverter : CoreValueConverter<double, bool>, ICoreDoubleIsBetweenConverter
    {
        #region Constructors

        public CoreDoubleIsBetweenConverter()
        {
            IncludeLowerBound = true; // Recommended default
            IncludeUpperBound = true; // Recommended default
        }

        #endregion

        #region ICoreDoubleIsBetweenConverter members

        public double LowerBound { get; set; }

        public double UpperBound { get; set; }

        public bool IncludeLowerBound { get; set; }

        public bool IncludeUpperBound { get; set; }

        #endregion

        public override bool Convert(double value, CultureInfo? culture = null, object? parameter = null)
        {
            // Example: bounds 0 and 10 with both ends inclusive accept 0 and 10, and excluding the
            // lower end rejects 0 but still accepts 10. NaN fails every comparison and returns
            // false, as does any value when LowerBound exceeds UpperBound.
            if (IncludeLowerBound)
            {
                if (value < LowerBound)
                    return false;
            }
            else
            {
                if (value <= LowerBound)
                    return false;
            }
            if (IncludeUpperBound)
            {
                return value <= UpperBound;
            }
            else
            {
                return value < UpperBound;
            }
        }
    }
}
