/*
 * Casts between two generic types in both directions by going through object, so only reference,
 * boxing and unboxing conversions apply and user-defined conversion operators are not used; an
 * incompatible runtime type throws InvalidCastException.
 */
using System;
using System.Globalization;
using System.Security.Cryptography;

namespace quatelor.Framework.ValueConverters
{
    public sealed class CoreCastConverter<TSourceValue, TTargetValue> : CoreValueConverter<TSourceValue, TTargetValue>, ICoreCastConverter<TSourceValue, TTargetValue>
    {
        public override Boolean CanConvertBack => true;

        public override TTargetValue Convert(TSourceValue value, CultureInfo? culture = null, Object? parameter = null)
        {
            return (TTargetValue)(Object)value!;
        }

        public override TSourceValue ConvertBack(TTargetValue value, CultureInfo? culture = null, Object? parameter = null)
        {
            return (TSourceValue)(Object)value!;
        }
    }
}
