using System;
using System.Diagnostics;
using System.Globalization;
using System.Text.RegularExpressions;


namespace quatelor.Framework.ValueConverters
{
	/// <summary>
	/// <para>
	/// The <c>CoreFilterNonPrintableCharsConverter</c> type represents a
	/// <see cref="ICoreFilterNonPrintableCharsConverter"/> which filters all
	/// unicode non printable control/whitespace characters from a string value.
	/// Control characters with unicode indices <b>00-1F</b> are filtered out.
	/// </para>
	/// </summary>
	public sealed class CoreFilterNonPrintableCharsConverter : CoreValueConverter<string, string>, ICoreFilterNonPrintableCharsConverter
	{
		#region Constants

		/// <summary>
		/// The class is a run of one or more characters from 0x00 to 0x1F, so a run like "\r\n"
		/// becomes a single replacement, not one per character.
		/// </summary>
		private const string FilterRegExPattern = @"[\x00-\x1F]+";

		#endregion

		#region Static Data Members

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private static readonly Regex FilterRegEx;

		#endregion

		#region Properties - Interface ICoreFilterNonPrintableCharsConverter

		public string Replacement { get; set; }

		#endregion

		#region Construction and Destruction

		/// <summary>
		/// Initializes static data of the <see cref="CoreFilterNonPrintableCharsConverter"/> type.
		/// </summary>
		static CoreFilterNonPrintableCharsConverter()
		{
			FilterRegEx = new Regex(FilterRegExPattern, RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.CultureInvariant);
		}

		/// <summary>
		/// Initializes a new instance of <see cref="CoreFilterNonPrintableCharsConverter"/>.
		/// </summary>
		public CoreFilterNonPrintableCharsConverter()
		{
			Replacement = null;
		}

		#endregion

		#region Methods - Interface ICoreValueConverter

		public override string Convert(string value, CultureInfo culture = null, object parameter = null)
		{
			// Null passes through unchanged instead of becoming an empty string.
			if (value == null)
				return null;

			// A string parameter overrides Replacement; with neither set, the matched runs are
			// removed.
			return FilterRegEx.Replace(value, parameter as string ?? Replacement ?? string.Empty);
		}

		#endregion
	}
}
