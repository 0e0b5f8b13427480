using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace quatelor.Framework.ValueConverters
{
    /// <summary>
    /// Running mean of the values; returns FallbackValue, NaN by default, for a null or empty list.
    /// </summary>
    public sealed class CoreDoubleAverageConverter : CoreMultiValueConverter<double, double>, ICoreDoubleAverageConverter
    {
        #region Constructors

        public CoreDoubleAverageConverter()
        {
            FallbackValue = double.NaN; // Recommended default
        }

        #endregion

        #region ICoreDoubleAverageConverter members

        public double FallbackValue { get; set; }

        #endregion

        public override double Convert(IReadOnlyList<double>? value, CultureInfo? culture = null, object? parameter = null)
        {
            if (value == null)
                return FallbackValue;
            int c = value.Count;
            if (c == 0)
                return FallbackValue;
            double average = 0d;
            // Formula adapted from https://math.stackexchange.com/a/106273
            for (int i = 0; i < c; i++)
            {
                double x = value[i];
                // NaN wins over everything, and the first infinity met is returned as is, so +∞
                // and -∞ together do not yield NaN.
                if (double.IsNaN(x))
                    return double.NaN;
                if (double.IsInfinity(x))
                    return x;
                if (i == 0) // Special case for 0, since the "weighting ratio is undefgined" for i = 0
                    average = x;
                else // The average is a weighted average where a new element "x" gets a weight of 1/(i + 1) and the previous average gets the weight 1 - 1/(i + 1)
                { // Note: Since only the average is buffered, all elements have the same weights, but its not need to keep a record of all elements for the average.
                    // For example, at i = 2 the old mean weighs 2/3 and x weighs 1/3; values 3, 6,
                    // 9 give means 3, 4.5 and 6.
                    double avgWeight = ((double)i) / (i + 1);
                    double xWeight = 1d - avgWeight;
                    average = (average * avgWeight) + (x * xWeight);
                }
            }
            return average;
        }
    }
}
