using System;
using System.Collections.Generic;
using System.Globalization;

namespace quatelor.Framework.ValueConverters
{
    /// <summary>
    /// Contains a multi-value converter that calculates the maximum of a number of <see cref="int" /> values.
    /// </summary>
    /// <seealso cref="Framework.ValueConverters.CoreMultiValueConverter{System.Int32,System.Int32}" />
    /// <seealso cref="Framework.ValueConverters.ICoreInt32MaximumConverter" />
    public sealed class CoreInt32MaximumConverter
        : CoreMultiValueConverter<int, int>, ICoreInt32MaximumConverter
    {
        #region Public Properties (Implementation of interface ICoreInt32MaximumConverter)

        /// <inheritdoc />
        public int FallbackValue { get; set; }
        
        #endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="CoreInt32MaximumConverter"/> class.
		/// </summary>
		public CoreInt32MaximumConverter()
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

            // The starting 0 is never compared against: index 0 always overwrites it, so a list of
            // only negative numbers still yields its true maximum.
            var result = 0;
            for (var i = 0; i < count; i++) 
            {
                var number = value[i];
                if (i == 0 || number > result)
                {
                    result = number;
                }
            }

            return result;
        }

        #endregion
    }
}
