using System;
using System.Globalization;

namespace quatelor.Framework.ValueConverters
{
    /// <summary>
    /// Contains an <see cref="int" /> value converter that divides by a divisor.
    /// </summary>
    /// <seealso cref="Framework.ValueConverters.CoreValueConverter{System.Int32,System.Double}" />
    /// <seealso cref="Framework.ValueConverters.ICoreInt32DivideConverter" />
    public sealed class CoreInt32DivideConverter
        : CoreValueConverter<int, double>, ICoreInt32DivideConverter
    {
        #region Private Members

        /// <summary>
        /// Tracks whether the divisor is nonzero. It is updated only by the Dividend setter and
        /// starts false, so Convert is unavailable until a nonzero divisor is set.
        /// </summary>
        private bool _canConvert;
        private int _dividend;

        #endregion

        #region Public Properties (Implementation of abstract methods)

        /// <inheritdoc />
        public override bool CanConvert => _canConvert;

        /// <inheritdoc />
        public override bool CanConvertBack => true;

        #endregion

        #region Public Properties (Implementation of interface ICoreInt32DivideConverter)

        /// <inheritdoc />
        public int Dividend
        {
            get => _dividend;
            set
            {
                _dividend = value;
                // Zero disables Convert, so a division by zero cannot produce Infinity or NaN
                // here.
                _canConvert = value != 0;
            }
        }
        
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CoreInt32DivideConverter"/> class.
        /// </summary>
        public CoreInt32DivideConverter()
        {
        }

        #endregion

        #region Public Methods (Implementation of abstract methods)

        /// <inheritdoc />
        public override double Convert(int value,
			CultureInfo culture = null, object parameter = null)
        {
            // First check if the value converter is available
            if (!CanConvert)
            {
                throw CreateCanNotConvertException(nameof(Convert));
            }

            // Floating-point division: with a divisor of 4, 10 gives 2.5.
            return (double)value / (double)Dividend;
        }

        /// <inheritdoc />
        public override int ConvertBack(double value,
			CultureInfo culture = null, object parameter = null)
        {
            // Multiplies back and rounds half away from zero, so with a divisor of 4, 2.5 gives 10
            // and 0.625 gives 3. Values too large for int are not range-checked.
            return (int)Math.Round(value * Dividend, MidpointRounding.AwayFromZero);
        }

		#endregion
	}
}
