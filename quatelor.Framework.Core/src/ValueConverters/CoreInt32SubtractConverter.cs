using System;
using System.Globalization;

namespace quatelor.Framework.ValueConverters
{
    /// <summary>
    /// Contains an <see cref="int" /> value converter that subtracts a value.
    /// </summary>
    /// <seealso cref="Framework.ValueConverters.CoreValueConverter{System.Int32,System.Int32}" />
    /// <seealso cref="Framework.ValueConverters.ICoreInt32SubtractConverter" />
    public sealed class CoreInt32SubtractConverter 
        : CoreValueConverter<int, int>, ICoreInt32SubtractConverter
    {
        #region Public Properties (Implementation of abstract methods)

        /// <inheritdoc />
        public override bool CanConvert => true;

        /// <inheritdoc />
        public override bool CanConvertBack => true;

        #endregion

        #region Public Properties (Implementation of interface ICoreInt32SubtractConverter)

        /// <inheritdoc />
        public int Subtrahend { get; set; }
        
        #endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="CoreInt32SubtractConverter"/> class.
		/// </summary>
		public CoreInt32SubtractConverter()
        {
        }

        #endregion

        #region Public Methods (Implementation of abstract methods)

        /// <inheritdoc />
        public override int Convert(int value,
			CultureInfo culture = null, object parameter = null)
        {
            // Unchecked, so the result wraps around below int.MinValue.
            return value - Subtrahend;
        }

        /// <inheritdoc />
        public override int ConvertBack(int value,
            CultureInfo culture = null, object parameter = null)
        {
            // Exact inverse of Convert, including wrap-around.
            return value + Subtrahend;
        }

        #endregion
    }
}
