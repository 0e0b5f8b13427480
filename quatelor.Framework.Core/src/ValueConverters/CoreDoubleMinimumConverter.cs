/*
 * Returns the smallest value in a list by one pass with Math.Min, seeded with the first item.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace quatelor.Framework.ValueConverters
{
    /// <summary>
    /// Gives the smallest value. An empty or null list gives FallbackValue.
    /// </summary>
    public sealed class CoreDoubleMinimumConverter : CoreMultiValueConverter<double, double>, ICoreDoubleMinimumConverter
    {
        public double FallbackValue { get; set; }

        public override double Convert(IReadOnlyList<double> value, CultureInfo culture = null, object parameter = null)
        {
            if (value is null || value.Count == 0)
                return FallbackValue;

            // Seeding with value[0] lets [3, -1, 7] give -1 and a one-item list give its item; a
            // NaN item makes the result NaN.
            var result = value[0];
            for (var i = 1; i < value.Count; i++)
                result = Math.Min(result, value[i]);
            return result;
        }
    }
}
