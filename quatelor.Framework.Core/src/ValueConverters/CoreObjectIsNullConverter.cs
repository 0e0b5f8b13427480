using System;
using System.Globalization;

namespace quatelor.Framework.ValueConverters
{
    /// <summary>
    /// Contains a <see cref="bool" /> value converter that checks if the value is <see langword="null" />.
    /// </summary>
    /// <seealso cref="Framework.ValueConverters.CoreValueConverter{System.Object,System.Boolean}" />
    /// <seealso cref="Framework.ValueConverters.ICoreObjectIsNullConverter" />
    public sealed class CoreObjectIsNullConverter
        : CoreValueConverter<object, bool>, ICoreObjectIsNullConverter
    {
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="CoreObjectIsNullConverter"/> class.
		/// </summary>
		public CoreObjectIsNullConverter()
        {
        }

        #endregion

        #region Public Methods (Implementation of abstract methods)

        /// <inheritdoc />
        public override bool Convert(object value,
			CultureInfo culture = null, object parameter = null)
        {
            // Only a null reference gives true; value-type defaults give false.
            return value == null;
        }

        #endregion
    }
}
