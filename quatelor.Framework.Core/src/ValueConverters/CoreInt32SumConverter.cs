using System;
using System.Collections.Generic;
using System.Globalization;

namespace quatelor.Framework.ValueConverters
{
    /// <summary>
    /// Contains a multi-value converter that calculates the arithmetic sum of multiple <see cref="int" /> values.
    /// </summary>
    /// <seealso cref="Framework.ValueConverters.CoreMultiValueConverter{System.Int32,System.Int32}" />
    /// <seealso cref="Framework.ValueConverters.ICoreInt32SumConverter" />
    public sealed class CoreInt32SumConverter
        : CoreMultiValueConverter<int, int>, ICoreInt32SumConverter
    {
        #region Public Properties (Implementation of interface ICoreInt32SumConverter)

        /// <inheritdoc />
        public int FallbackValue { get; set; }
        
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CoreInt32SumConverter"/> class.
        /// </summary>
        public CoreInt32SumConverter()
        {
        }

        #endregion

        #region Public Methods (Implementation of abstract methods)

        /// <inheritdoc />
        public override int Convert(IReadOnlyList<int> value,
			CultureInfo culture = null, object parameter = null)
        {
            // A null list and an empty list both give FallbackValue, which defaults to 0.
            if (value is null) 
            {
                return FallbackValue;
            }

            var count = value.Count;
            if (count == 0) 
            {
                return FallbackValue;
            }

            var result = 0;
            for (var i = 0; i < count; i++) 
            {
                // Unchecked addition, so sums beyond the int range wrap around instead of
                // throwing.
                result += value[i];
            }

            return result;
        }

        #endregion
    }
}
