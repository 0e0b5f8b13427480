/*
 * Computes the arithmetic mean of a list of ints as a double. It returns FallbackValue, which is
 * NaN unless set, for a null or empty list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace quatelor.Framework.ValueConverters
{
    /// <summary>
    /// Contains a multi-value converter that calculates the arithmetic average of multiple <see cref="int" /> values.
    /// </summary>
    /// <seealso cref="Framework.ValueConverters.CoreMultiValueConverter{System.Int32,System.Double}" />
    /// <seealso cref="Framework.ValueConverters.ICoreInt32AverageConverter" />
    public sealed class CoreInt32AverageConverter 
        : CoreMultiValueConverter<int, double>, ICoreInt32AverageConverter
    {
        #region Public Properties (Implementation of interface ICoreInt32AverageConverter)

        /// <inheritdoc />
        public double FallbackValue { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CoreInt32AverageConverter"/> class.
        /// </summary>
        public CoreInt32AverageConverter()
        {
            // Initialize default values:
            FallbackValue = double.NaN;
        }

        #endregion

        #region Public Methods (Implementation of abstract methods)

        /// <inheritdoc />
        public override double Convert(IReadOnlyList<int> value,
			CultureInfo culture = null, object parameter = null)
        {
            if (value is null) 
            {
                return FallbackValue;
            }

            var count = value.Count;
            // Returning here means the loop always starts with at least one item, so the initial 0
            // is never returned as a mean.
            if (count == 0) 
            {
                return FallbackValue;
            }

            // The mean is updated item by item instead of summing, so no int total is ever formed.
            // Each step weights the old mean by i/(i+1) and the new item by 1/(i+1).
            double result = 0;
            for (var i = 0; i < count; i++) 
            {
                var number = value[i];
                if (i == 0)
                {
                    result = number;
                }
                else 
                {
                    // Example [2, 4, 9]: i=0 gives 2; i=1 uses weights 0.5 and 0.5, giving 3; i=2
                    // uses 2/3 and 1/3, giving 2 + 3 = 5, which is 15 divided by 3.
                    var weightOfPrevious = i / (double)(i + 1);
                    var weightOfCurrent = 1 - weightOfPrevious;
                    result = result * weightOfPrevious 
                        + number * weightOfCurrent;
                }
            }

            return result;
        }

        #endregion
    }
}
