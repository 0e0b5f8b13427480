/*
 * Combines a list of booleans with logical AND for multi-value conversion and returns false at the
 * first false element; a null list yields false, while an empty list yields true.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace quatelor.Framework.ValueConverters
{
    public sealed class CoreBooleanAndConverter : CoreMultiValueConverter<Boolean, Boolean>, ICoreBooleanAndConverter
    {
        #region Methods

        public override Boolean Convert(IReadOnlyList<Boolean> value, CultureInfo? culture = null, Object? parameter = null)
        {
            if (value == null)
                return false;
            for (Int32 i = 0, c = value.Count; i < c; i++)
            {
                if (!value[i])
                    return false;
            }
            return true;
        }

        #endregion
    }
}
