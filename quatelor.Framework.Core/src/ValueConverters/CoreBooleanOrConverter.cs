/*
 * Combines a list of booleans with logical OR and returns true at the first true element; a null
 * or empty list yields false, so the result is true only if some element is true.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace quatelor.Framework.ValueConverters
{
    public sealed class CoreBooleanOrConverter : CoreMultiValueConverter<Boolean, Boolean>, ICoreBooleanOrConverter
    {
        #region Methods

        public override Boolean Convert(IReadOnlyList<Boolean> value, CultureInfo? culture = null, Object? parameter = null)
        {
            if (value == null)
                return false;
            for (Int32 i = 0, c = value.Count; i < c; i++)
            {
                if (value[i])
                    return true;
            }
            return false;
        }

        #endregion
    }
}
