using System;
using System.Globalization;

namespace quatelor.Framework.ValueConverters
{
    /// <summary>
    /// Contains a <see cref="object" /> value converter that checks if the value is not <see langword="null" />.
    /// </summary>
    /// <seealso cref="Framework.ValueConverters.CoreValueConverter{System.Object,System.Boolean}" />
    /// <seealso cref="Framework.ValueConverters.ICoreObjectIsNotNullConverter" />
    public sealed class CoreObjectIsNotNullConverter
        : CoreValueConverter<object, bool>, ICoreObjectIsNotNullConverter
    {
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="CoreObjectIsNotNullConverter"/> class.
		/// </summary>
		public CoreObjectIsNotNullConverter()
        {
        }

        #endregion

        #region Public Methods (Implementation of abstract methods)

        /// <inheritdoc />
        public override bool Convert(object value,
			CultureInfo culture = null, object parameter = null)
        {
            // Reference null check; a boxed default value such as 0 counts as not null.
            return value != null;
        }

        #endregion
    }
}
