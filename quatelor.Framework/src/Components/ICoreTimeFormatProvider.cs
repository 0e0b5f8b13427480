/*
 * Formats and parses DateTime and TimeSpan values as text, with ISO variants for full, date-only
 * and time-only output. Each method comes as a short form plus a long form whose options are all
 * optional. Under C# overload rules, a call that passes only the value binds to the short form,
 * because that candidate needs no default values filled in.
 */
using quatelor.Framework.Enums;
using System;
using System.Globalization;

namespace quatelor.Framework.Components
{
    public interface ICoreTimeFormatProvider
    {
		/// <summary>
		/// These settable defaults sit beside the per-call eCoreTriState, decimal-place and culture
		/// arguments of the long forms, which default to UseDefault, -1 and null.
		/// </summary>
		bool UseUtcAsDefault { get; set; }
		int DefaultMaxDecimalPlaces { get; set; }
		int DefaultFixedDecimalPlaces { get; set; }
		CultureInfo DefaultCulture { get; set; }

		string ToString(DateTime date);
		/// <summary>
		/// Only this general DateTime formatter accepts customFormat; the ISO forms take none.
		/// </summary>
		string ToString(DateTime date, NCObject p1 = null, eCoreTriState useUtc = eCoreTriState.UseDefault, int maxDecimalPlaces = -1, int fixedDecimalPlaces = -1, CultureInfo cultureInfo = null, string customFormat = null);
		string ToStringIso(DateTime date);
		string ToStringIso(DateTime date, NCObject p1 = null, eCoreTriState useUtc = eCoreTriState.UseDefault, int maxDecimalPlaces = -1, int fixedDecimalPlaces = -1, CultureInfo cultureInfo = null);
		string ToStringIsoDate(DateTime date);
		/// <summary>
		/// The date-only ISO form takes no decimal-place arguments, because it has no time part to
		/// carry fractions.
		/// </summary>
		string ToStringIsoDate(DateTime date, NCObject p1 = null, eCoreTriState useUtc = eCoreTriState.UseDefault, CultureInfo cultureInfo = null);
		string ToStringIsoTime(DateTime date);
		string ToStringIsoTime(DateTime date, NCObject p1 = null, eCoreTriState useUtc = eCoreTriState.UseDefault, int maxDecimalPlaces = -1, int fixedDecimalPlaces = -1, CultureInfo cultureInfo = null);
		bool TryParse(string text, out DateTime date);
		/// <summary>
		/// Parsing uses expectUtc rather than useUtc. TryParse reports failure through its bool
		/// result and out value, while ParseDate returns the DateTime directly.
		/// </summary>
		bool TryParse(string text, out DateTime date, NCObject p2 = null, eCoreTriState expectUtc = eCoreTriState.UseDefault, CultureInfo cultureInfo = null);
		DateTime ParseDate(string text);
		DateTime ParseDate(string text, NCObject p1 = null, eCoreTriState expectUtc = eCoreTriState.UseDefault, CultureInfo cultureInfo = null);

		string ToString(TimeSpan time);
		/// <summary>
		/// For TimeSpan text, forceMinutes defaults to true and forceDays and forceHours to false.
		/// twoDigitsInFirstGroup also defaults to false.
		/// </summary>
		string ToString(TimeSpan time, NCObject p1 = null, int maxDecimalPlaces = -1, int fixedDecimalPlaces = -1, CultureInfo cultureInfo = null, bool twoDigitsInFirstGroup = false, bool forceDays = false, bool forceHours = false, bool forceMinutes = true);
		string ToStringIsoTime(TimeSpan time);
		string ToStringIsoTime(TimeSpan time, NCObject p1 = null, int maxDecimalPlaces = -1, int fixedDecimalPlaces = -1, CultureInfo cultureInfo = null);
		bool TryParse(string text, out TimeSpan time);
		bool TryParse(string text, out TimeSpan time, NCObject p2 = null, CultureInfo cultureInfo = null);
		TimeSpan ParseTime(string text);
		TimeSpan ParseTime(string text, NCObject p1 = null, CultureInfo cultureInfo = null);
	}
}
