using quatelor.Framework.Attributes;
using System;
using System.Globalization;

namespace quatelor.Framework.ValueConverters
{
    /// <summary>
    /// Contains an <see cref="object" /> value converter that replaces any <see langword="null" /> value
    /// with a replacement value.
    /// </summary>
    /// <seealso cref="Framework.ValueConverters.CoreValueConverter{System.Object,System.Object}" />
    /// <seealso cref="Framework.ValueConverters.ICoreFilterNullConverter" />
    public sealed class CoreFilterNullConverter
        : CoreValueConverter<object, object>, ICoreFilterNullConverter
    {
        #region Public Properties (Implementation of interface ICoreFilterConverter)

        /// <inheritdoc />
        public object Replacement { get; set; }
        
        #endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="CoreFilterNullConverter"/> class.
		/// </summary>
		/// <param name="replacement">The fallback replacement to use for <see langword="null" /> values.</param>
		public CoreFilterNullConverter(object replacement)
        {
            // The replacement may itself be null, in which case the converter leaves every value
            // unchanged.
            Replacement = replacement;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CoreFilterNullConverter"/> class.
        /// </summary>
        [CoreIOCConstructor]
		public CoreFilterNullConverter()
        {
            // Initialize default values:            
            Replacement = null;
        }

        #endregion

        #region Public Methods (Implementation of abstract methods)

        /// <inheritdoc />
        public override object Convert(object value,
			CultureInfo culture = null, object parameter = null) 
        {
            // Only null is replaced. Default values such as 0 or an empty string pass through
            // unchanged.
            return value ?? Replacement;
        }

        #endregion
    }
}
