/*
 * Settable time-formatting options: an eCoreTriState UseUtc, plus decimal-place counts for the
 * entry time, the time since start and the time since the last entry.
 */
using quatelor.Framework.Enums;

namespace quatelor.Framework.MemberTemplates {

    public interface ICoreLoggingTimeFormatterProperties {
        eCoreTriState UseUtc { get; set; }
        int NumberOfDecimalPlacesEntryTime { get; set; }
        int NumberOfDecimalPlacesTimeSinceStart { get; set; }
        int NumberOfDecimalPlacesTimeSinceLastEntry { get; set; }
    }
}
