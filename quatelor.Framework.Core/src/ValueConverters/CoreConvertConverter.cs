using System;
using System.Globalization;

namespace quatelor.Framework.ValueConverters
{
    /// <summary>
    /// Conversion target precedence: a TypeCode parameter, then a Type parameter, then TargetType.
    /// </summary>
    public sealed class CoreConvertConverter : CoreValueConverter<Object?, Object?>, ICoreConvertConverter
    {
        public Type? TargetType { get; set; }

        public override Object? Convert(Object? value, CultureInfo? culture = null, Object? parameter = null)
        {
            if (value == null)
                return null;
            if (parameter is TypeCode typeCode)
                return System.Convert.ChangeType(value, typeCode, culture ?? CurrentCulture()); // Conversion to base-type
            if (parameter is Type valueType)
                return System.Convert.ChangeType(value, valueType, culture ?? CurrentCulture()); // Conversion to type of parameter
            // A value already of TargetType is passed through unchanged rather than converted.
            if (TargetType is Type targetType && !targetType.IsInstanceOfType(value))
                return System.Convert.ChangeType(value, targetType, culture ?? CurrentCulture()); // Conversion to type configured on converter-instance
            return value; // If no conversion-type has been configured -> return value

        }
    }
}
