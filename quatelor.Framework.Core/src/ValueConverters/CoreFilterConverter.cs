/*
 * Passes an object through unchanged unless a condition converter that yields a bool says it
 * should be swapped for Replacement. The condition is tried forwards when its target type is bool,
 * and then backwards when its source type is bool, so a reversed predicate also works. A match
 * means the bool result equals ReplaceMatchingValues, which the constructor sets to true.
 */
using System;
using System.Globalization;

namespace quatelor.Framework.ValueConverters
{
    /// <summary>
    /// Contains an <see cref="object" /> value converter that filters based on a value converter.
    /// </summary>
    /// <seealso cref="Framework.ValueConverters.CoreValueConverter{System.Object,System.Object}" />
    /// <seealso cref="Framework.ValueConverters.ICoreFilterConverter" />
    public sealed class CoreFilterConverter
        : CoreValueConverter<object, object>, ICoreFilterConverter
    {
        #region Public Properties (Implementation of interface ICoreFilterConverter)

        /// <inheritdoc />
        public ICoreValueConverter Condition { get; set; }

        /// <inheritdoc />
        public bool ReplaceMatchingValues { get; set; }

        /// <inheritdoc />
        public object Replacement { get; set; }
        
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CoreFilterConverter"/> class.
        /// </summary>
        public CoreFilterConverter()
        {
            // Initialize default values:
            ReplaceMatchingValues = true;
        }

        #endregion

        #region Public Methods (Implementation of abstract methods)

        /// <inheritdoc />
        public override object Convert(object value,
			CultureInfo culture = null, object parameter = null)
        {
            // Read once, so both checks below use the same converter instance.
            var condition = Condition;
            // With no condition, nothing is filtered.
            if (condition is null)
            {
                return value;
            }

            if (condition.TypeOfTargetValue == typeof(bool) && condition.CanConvert)
            {
                var conditionResult = condition.ConvertObject(value, culture, parameter);

                // A null or non-bool result never matches, so the value falls through. With
                // ReplaceMatchingValues set to false, a false result is what triggers the
                // replacement.
                if (conditionResult is bool b
                    && b == ReplaceMatchingValues)
                {
                    return Replacement;
                }
            }

            // Reached when the forward check did not apply or did not match, so both directions
            // can run for one value.
            if (condition.TypeOfSourceValue == typeof(bool) && condition.CanConvertBack)
            {
                var conditionResult = condition.ConvertObjectBack(value, culture, parameter);

                if (conditionResult is bool b
                    && b == ReplaceMatchingValues)
                {
                    return Replacement;
                }
            }

            return value;
        }

        #endregion
    }
}
