using System;
using System.Globalization;

namespace quatelor.Framework.ValueConverters
{
    /// <summary>
    /// Contains an <see cref="int" /> value converter that multiplies with a multiplier.
    /// </summary>
    /// <seealso cref="Framework.ValueConverters.CoreValueConverter{System.Int32,System.Int32}" />
    /// <seealso cref="Framework.ValueConverters.ICoreInt32MultiplyConverter" />
    public sealed class CoreInt32MultiplyConverter 
        : CoreValueConverter<int, int>, ICoreInt32MultiplyConverter
    {
        #region Private Members

        private int _multiplier;
        /// <summary>
        /// Starts false, which matches the initial Multiplier of 0, so ConvertBack is unavailable
        /// until a nonzero multiplier is set.
        /// </summary>
        private bool _canConvertBack;

        #endregion

        #region Public Properties (Implementation of abstract methods)

        /// <inheritdoc />
        public override bool CanConvert => true;

        /// <inheritdoc />
        public override bool CanConvertBack => _canConvertBack;

        #endregion

        #region Public Properties (Implementation of interface ICoreInt32MultiplyConverter)

        /// <inheritdoc />
        public int Multiplier 
        { 
            get => _multiplier;
            set
            {
                _multiplier = value;
                _canConvertBack = _multiplier != 0;
            }
        }
        
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CoreInt32MultiplyConverter"/> class.
        /// </summary>
        public CoreInt32MultiplyConverter()
        {
            // Initialize default values:
            _canConvertBack = false;
        }

        #endregion

        #region Public Methods (Implementation of abstract methods)

        /// <inheritdoc />
        public override int Convert(int value,
			CultureInfo culture = null, object parameter = null)
        {
            // Unchecked multiplication can wrap around on overflow.
            return value * Multiplier;
        }

        /// <inheritdoc />
        public override int ConvertBack(int value,
            CultureInfo culture = null, object parameter = null)
        {
            // First check if the value converter is available
            if (!CanConvertBack)
            {
                throw CreateCanNotConvertBackException(nameof(ConvertBack));
            }

            // Integer division truncates toward zero, so the round trip is lossy for inputs that
            // are not multiples. With Multiplier 3, 7 converts back to 2, and -7 converts back to
            // -2.
            return value / Multiplier;
        }

        #endregion
    }
}
