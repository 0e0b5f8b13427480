/*
 * Brings a DateTime to the kind that the time provider names as primary, or to UTC when the
 * converter was built without a provider. Values already of that kind return unchanged. Local and
 * Utc values are shifted only when the target is the other of those two kinds. Unspecified values
 * are either relabelled or shifted, depending on Explicit.
 */
using quatelor.Framework.Attributes;
using quatelor.Framework.Components;
using System;
using System.Globalization;
using System.Linq;

namespace quatelor.Framework.ValueConverters
{
    public sealed class CoreDateTimeToPrimaryKindConverter : CoreValueConverter<DateTime, DateTime>, ICoreDateTimeToPrimaryKindConverter
    {
        #region Fields

        /// <summary>
        /// This is null only after the parameterless constructor, and PrimaryKind then falls back
        /// to Utc.
        /// </summary>
        private readonly ICoreTimeProvider? _timeProvider;

        #endregion

        #region Constructors

        [CoreIOCConstructor]
        public CoreDateTimeToPrimaryKindConverter(ICoreTimeProvider timeProvider)
        {
            if (timeProvider == null)
                throw new ArgumentNullException(nameof(timeProvider));
            _timeProvider = timeProvider;
            Explicit = false; // Recommended default
        }
        public CoreDateTimeToPrimaryKindConverter()
        {
            _timeProvider = null;
            Explicit = false; // Recommended default
        }

        #endregion

        #region ICoreDateTimeToPrimaryKindConverter members

        public Boolean Explicit { get; set; }

        #endregion

        /// <summary>
        /// Read anew on every Convert call rather than cached in a field.
        /// </summary>
        private DateTimeKind PrimaryKind => _timeProvider?.PrimaryKind ?? DateTimeKind.Utc;

        public override DateTime Convert(DateTime value, CultureInfo? culture = null, Object? parameter = null)
        {
            // Check if value is already correct
            DateTimeKind primaryKind = PrimaryKind;
            switch (value.Kind)
            {
                case DateTimeKind.Local when primaryKind == DateTimeKind.Local:
                case DateTimeKind.Utc when primaryKind == DateTimeKind.Utc:
                    return value;
            }
            // Reaching here means the kind differs from the primary kind, so a Local or Utc value
            // whose primary kind is Unspecified passes through unchanged.
            switch (value.Kind)
            {
                case DateTimeKind.Local:
                    //  "Local -> Utc" OR "Local -> Unspecified" (without explicit conversion)
                    // primaryKind != Local
                    return primaryKind == DateTimeKind.Utc ? value.ToUniversalTime() : value;
                case DateTimeKind.Utc:
                    //  "Utc -> Local" OR "Utc -> Unspecified" (without explicit conversion)
                    // primaryKind != Utc
                    return primaryKind == DateTimeKind.Local ? value.ToLocalTime() : value;
                // With Explicit false, an Unspecified 08:00 with primary Utc becomes 08:00 UTC;
                // with Explicit true, ToUniversalTime treats it as local and shifts it by the
                // local offset.
                case DateTimeKind.Unspecified:
                default:
                    // Implicitly specify the primary kind
                    if (!Explicit)
                        return DateTime.SpecifyKind(value, primaryKind);
                    // Explicitly convert from Unspecified to Local, Utc or Unspecified
                    //  "Unspecified -> Local"
                    //  "Unspecified -> Utc"
                    //  "Unspecified -> Unspecified"
                    return primaryKind switch
                    {
                        DateTimeKind.Local => value.ToLocalTime(),
                        DateTimeKind.Utc => value.ToUniversalTime(),
                        _ => value
                    };
            }
        }
    }
}
