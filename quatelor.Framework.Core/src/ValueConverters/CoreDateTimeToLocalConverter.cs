/*
 * Converts a DateTime to local time: UTC values are shifted and local values pass through
 * unchanged.
 */
using System;
using System.Globalization;

namespace quatelor.Framework.ValueConverters
{
    public sealed class CoreDateTimeToLocalConverter : CoreValueConverter<DateTime, DateTime>, ICoreDateTimeToLocalConverter
    {
        public CoreDateTimeToLocalConverter()
        {
            Explicit = false; // Recommended default
        }

        public Boolean Explicit { get; set; }

        public override DateTime Convert(DateTime value, CultureInfo? culture = null, Object? parameter = null)
        {
            // For Unspecified values, Explicit false only relabels the same clock time as Local,
            // while Explicit true lets ToLocalTime treat the value as UTC and shift it.
            return value.Kind switch
            {
                DateTimeKind.Utc => value.ToLocalTime(),
                DateTimeKind.Local => value,
                _ => Explicit ? value.ToLocalTime() : DateTime.SpecifyKind(value, DateTimeKind.Local)
            };
        }
    }
}
