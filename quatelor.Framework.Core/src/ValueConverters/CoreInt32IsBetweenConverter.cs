using System;
using System.Globalization;

namespace quatelor.Framework.ValueConverters
{
    /// <summary>
    /// Contains an <see cref="int" /> value converter that checks if a value lies within a range of values.
    /// </summary>
    /// <seealso cref="Framework.ValueConverters.CoreValueConverter{System.Int32,System.Boolean}" />
    /// <seealso cref="Framework.ValueConverters.ICoreInt32IsBetweenConverter" />
    public sealed class CoreInt32IsBetweenConverter
        : CoreValueConverter<int, bool>, ICoreInt32IsBetweenConverter
    {
        #region Public Properties (Implementation of interface ICoreInt32IsBetweenConverter)

        /// <inheritdoc />
        public int LowerBound { get; set; }

        /// <inheritdoc />
        public int UpperBound { get; set; }

        /// <inheritdoc />
        public bool IncludeLowerBound { get; set; }

        /// <inheritdoc />
        public bool IncludeUpperBound { get; set; }
        
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CoreInt32IsBetweenConverter"/> class.
        /// </summary>
        public CoreInt32IsBetweenConverter()
        {
            // Initialize default values:
            IncludeLowerBound = true;
            IncludeUpperBound = true;
        }

        #endregion

        #region Public Methods (Implementation of abstract methods)

        /// <inheritdoc />
        public override bool Convert(int value,
			CultureInfo culture = null, object parameter = null)
        {
            // Each bound is inclusive or exclusive independently. With 1 to 5 and both bounds
            // exclusive, 1 and 5 give false and 3 gives true.
            if (IncludeLowerBound ? value < LowerBound : value <= LowerBound)
            {
                return false;
            }

            // If LowerBound is greater than UpperBound, the result is always false.
            return IncludeUpperBound ? value <= UpperBound : value < UpperBound;
        }

        #endregion
    }
}
