/*
 * Converts a DateTime to UTC: local values are shifted and UTC values pass through unchanged.
 */
using System;
using System.Globalization;

namespace quatelor.Framework.ValueConverters
{
    public sealed class CoreDateTimeToUtcConverter : CoreValueConverter<DateTime, DateTime>, ICoreDateTimeToUtcConverter
    {
        public CoreDateTimeToUtcConverter()
        {
            Explicit = false; // Recommended default
        }

        public Boolean Explicit { get; set; }

        public override DateTime Convert(DateTime value, CultureInfo? culture = null, Object? parameter = null)
        {
            // For Unspecified values, Explicit false only relabels the same clock time as Utc,
            // while Explicit true lets ToUniversalTime treat the value as local and shift it by
            // the local offset.
            return value.Kind switch
            {
                DateTimeKind.Local => value.ToUniversalTime(),
                DateTimeKind.Utc => value,
                _ => Explicit ? value.ToUniversalTime() : DateTime.SpecifyKind(value, DateTimeKind.Utc)
            };
        }
    }
}
