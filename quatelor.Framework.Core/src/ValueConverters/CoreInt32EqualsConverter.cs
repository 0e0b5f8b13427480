using System;
using System.Globalization;

namespace quatelor.Framework.ValueConverters
{
    /// <summary>
    /// Contains an <see cref="int" /> value converter that checks if a value equals another value.
    /// </summary>
    /// <seealso cref="Framework.ValueConverters.CoreValueConverter{System.Int32,System.Boolean}" />
    /// <seealso cref="Framework.ValueConverters.ICoreInt32EqualsConverter" />
    public sealed class CoreInt32EqualsConverter
        : CoreValueConverter<int, bool>, ICoreInt32EqualsConverter
    {
        #region Public Properties (Implementation of interface ICoreInt32EqualsConverter)

        /// <inheritdoc />
        public int Comparand { get; set; }
        
        #endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="CoreInt32EqualsConverter"/> class.
		/// </summary>
		public CoreInt32EqualsConverter()
        {
        }

        #endregion

        #region Public Methods (Implementation of abstract methods)

        /// <inheritdoc />
        public override bool Convert(int value,
			CultureInfo culture = null, object parameter = null)
        {
            // Returns true only when the value equals Comparand exactly; the comparison is
            // one-way.
            return value == Comparand;
        }

        #endregion
    }
}
