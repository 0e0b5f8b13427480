/*
 * Casts between two reference types with the as operator in both directions and returns null
 * instead of throwing when the runtime type does not fit; a null input also gives null, so callers
 * cannot tell a failed cast from a null value.
 */
using System;
using System.Globalization;
using System.Security.Cryptography;

namespace quatelor.Framework.ValueConverters
{
    public sealed class CoreSafeCastConverter<TSourceValue, TTargetValue> : CoreValueConverter<TSourceValue?, TTargetValue?>, ICoreSafeCastConverter<TSourceValue, TTargetValue>
        where TSourceValue : class
        where TTargetValue : class
    {
        public override Boolean CanConvertBack => true;

        public override TTargetValue? Convert(TSourceValue? value, CultureInfo? culture = null, Object? parameter = null)
        {
            return value as TTargetValue;
        }

        public override TSourceValue? ConvertBack(TTargetValue? value, CultureInfo? culture = null, Object? parameter = null)
        {
            return value as TSourceValue;
        }
    }
}
