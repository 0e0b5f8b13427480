using System;
using System.Globalization;

namespace quatelor.Framework.ValueConverters
{
    /// <summary>
    /// Contains a <see cref="bool" /> value converter that checks if the <see cref="object" /> instance
    /// is of a specified type.
    /// </summary>
    /// <seealso cref="Framework.ValueConverters.CoreValueConverter{System.Object,System.Boolean}" />
    /// <seealso cref="Framework.ValueConverters.ICoreObjectIsOfTypeConverter" />
    public sealed class CoreObjectIsOfTypeConverter
        : CoreValueConverter<object, bool>, ICoreObjectIsOfTypeConverter
    {
        #region Public Properties (Implementation of interface ICoreObjectIsOfTypeConverter)

        /// <inheritdoc />
        public Type Type { get; set; }
        
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CoreObjectIsOfTypeConverter"/> class.
        /// </summary>
        public CoreObjectIsOfTypeConverter()
        {
            // Initialize default values:
            Type = null; 
        }

        #endregion

        #region Public Methods (Implementation of abstract methods)

        /// <inheritdoc />
        public override bool Convert(object value,
			CultureInfo culture = null, object parameter = null)
        {
            // A null value never matches, even when Type is object.
            if (value is null)
            {
                return false;
            }

            var type = Type;
            // With no Type set, the result is always false. Derived types and implemented
            // interfaces count as a match.
            return !(type is null) && type.IsInstanceOfType(value);
        }

        #endregion
    }
}
