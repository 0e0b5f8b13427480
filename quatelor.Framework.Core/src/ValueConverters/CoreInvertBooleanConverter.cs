/*
 * Negates a boolean in both directions; negation is its own inverse, so Convert and ConvertBack
 * are the same operation and CanConvertBack can be fixed at true.
 */
using System;
using System.Globalization;
using System.Security.Cryptography;

namespace quatelor.Framework.ValueConverters
{
    public sealed class CoreInvertBooleanConverter : CoreValueConverter<Boolean, Boolean>, ICoreInvertBooleanConverter
    {
        #region ICoreInvertBooleanConverter members

        public override Boolean CanConvertBack => true;

        public override bool Convert(bool value, CultureInfo? culture = null, object? parameter = null)
        {
            return !value;
        }

        public override bool ConvertBack(bool value, CultureInfo? culture = null, object? parameter = null)
        {
            return !value;
        }

        #endregion
    }
}
