using System;
using System.Globalization;

namespace quatelor.Framework.ValueConverters
{
    /// <summary>
    /// Contains an <see cref="int" /> value converter that converts to <see cref="double" />.
    /// </summary>
    /// <seealso cref="Framework.ValueConverters.CoreValueConverter{System.Int32,System.Double}" />
    /// <seealso cref="Framework.ValueConverters.ICoreInt32ToDoubleConverter" />
    public sealed class CoreInt32ToDoubleConverter
        : CoreValueConverter<int, double>, ICoreInt32ToDoubleConverter
    {
        #region Public Properties (Implementation of abstract methods)

        /// <inheritdoc />
        public override bool CanConvertBack => true;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CoreInt32ToDoubleConverter"/> class.
        /// </summary>
        public CoreInt32ToDoubleConverter()
        {
        }

        #endregion

        #region Public Methods (Implementation of abstract methods)

        /// <inheritdoc />
        public override double Convert(int value,
			CultureInfo culture = null, object parameter = null)
        {
            // Every int is represented exactly as a double, so this direction never loses
            // information.
            return value;
        }

        /// <inheritdoc />
        public override int ConvertBack(double value,
            CultureInfo culture = null, object parameter = null)
        {
            // Rounds half away from zero: 2.5 gives 3 and -2.5 gives -3. Doubles outside the int
            // range are not checked.
            return (int)Math.Round(value, MidpointRounding.AwayFromZero);
        }

        #endregion
    }
}
