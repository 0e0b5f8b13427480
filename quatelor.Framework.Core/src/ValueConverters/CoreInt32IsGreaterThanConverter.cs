using System;
using System.Globalization;

namespace quatelor.Framework.ValueConverters
{
    /// <summary>
    /// Contains an <see cref="int" /> value converter that checks if a value is greater than another value.
    /// </summary>
    /// <seealso cref="Framework.ValueConverters.CoreValueConverter{System.Int32,System.Boolean}" />
    /// <seealso cref="Framework.ValueConverters.ICoreInt32IsGreaterThanConverter" />
    public sealed class CoreInt32IsGreaterThanConverter
        : CoreValueConverter<int, bool>, ICoreInt32IsGreaterThanConverter
    {
        #region Public Properties (Implementation of interface ICoreInt32IsGreaterThanConverter)

        /// <inheritdoc />
        public int Comparand { get; set; }

        /// <inheritdoc />
        public bool OrEqual { get; set; }

        #endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="CoreInt32IsGreaterThanConverter"/> class.
		/// </summary>
		public CoreInt32IsGreaterThanConverter()
        {
        }

        #endregion

        #region Public Methods (Implementation of abstract methods)

        /// <inheritdoc />
        public override bool Convert(int value,
			CultureInfo culture = null, object parameter = null)
        {
            // With Comparand 5, the value 5 gives true only when OrEqual is set.
            return OrEqual ? value >= Comparand : value > Comparand;
        }

        #endregion
    }
}
