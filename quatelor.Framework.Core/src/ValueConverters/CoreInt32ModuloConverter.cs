using System;
using System.Globalization;

namespace quatelor.Framework.ValueConverters
{
    /// <summary>
    /// Contains an <see cref="int" /> value converter that calculates the modulus by a divisor.
    /// </summary>
    /// <seealso cref="Framework.ValueConverters.CoreValueConverter{System.Int32,System.Int32}" />
    /// <seealso cref="Framework.ValueConverters.ICoreInt32ModuloConverter" />
    public sealed class CoreInt32ModuloConverter
        : CoreValueConverter<int, int>, ICoreInt32ModuloConverter
    {
        #region Private Members

        private int _dividend;
        /// <summary>
        /// Starts false, so Convert throws until a nonzero divisor is assigned through Dividend.
        /// </summary>
        private bool _canConvert;

        #endregion

        #region Public Properties (Implementation of abstract methods)

        /// <inheritdoc />
        public override bool CanConvert => _canConvert;

        #endregion

        #region Public Properties (Implementation of interface ICoreInt32ModuloConverter)

        /// <inheritdoc />
        public int Dividend
        {
            get => _dividend;
            set
            {
                _dividend = value;
                _canConvert = _dividend != 0;
            }
        }
        
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CoreInt32ModuloConverter"/> class.
        /// </summary>
        public CoreInt32ModuloConverter()
        {
        }

        #endregion

        #region Public Methods (Implementation of abstract methods)

        /// <inheritdoc />
        public override int Convert(int value,
			CultureInfo culture = null, object parameter = null) 
        {
            // First check if the value converter is available
            if (!CanConvert)
            {
                throw CreateCanNotConvertException(nameof(Convert));
            }

            // The C# remainder takes the sign of the dividend value: -7 % 3 gives -1, not 2.
            return value % Dividend;
        }

        #endregion
    }
}
