using System;
using System.Globalization;

namespace quatelor.Framework.ValueConverters
{
    /// <summary>
    /// Contains a <see cref="int" /> value converter that adds a value.
    /// </summary>
    /// <seealso cref="Framework.ValueConverters.CoreValueConverter{System.Int32,System.Int32}" />
    /// <seealso cref="Framework.ValueConverters.ICoreInt32AddConverter" />
    public sealed class CoreInt32AddConverter
        : CoreValueConverter<int, int>, ICoreInt32AddConverter
    {
        #region Public Properties (Implementation of abstract methods)

        /// <inheritdoc />
        public override bool CanConvert => true;

        /// <inheritdoc />
        public override bool CanConvertBack => true;

        #endregion

        #region Public Properties (Implementation of interface ICoreInt32AddConverter)

        /// <inheritdoc />
        public int Addend { get; set; }
        
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CoreInt32AddConverter"/> class.
        /// </summary>
        public CoreInt32AddConverter()
        {
            // Initialize default values:
            Addend = 0;
        }

        #endregion

        #region Public Methods (Implementation of abstract methods)

        /// <inheritdoc />
        public override int Convert(int value,
			CultureInfo culture = null, object parameter = null)
        {
            // Uses unchecked int arithmetic, so results past int.MaxValue wrap around; for
            // example, int.MaxValue + 1 gives int.MinValue.
            return value + Addend;
        }

        /// <inheritdoc />
        public override int ConvertBack(int value,
            CultureInfo culture = null, object parameter = null)
        {
            // Exact inverse of Convert, wrap-around included: with Addend 5, 10 converts to 15 and
            // 15 converts back to 10.
            return value - Addend;
        }

        #endregion
    }
}
