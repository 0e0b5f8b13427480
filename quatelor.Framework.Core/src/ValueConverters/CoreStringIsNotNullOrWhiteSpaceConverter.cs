/*
 * Maps a string to true when it holds at least one non-white-space character; no state is kept and
 * culture and parameter are ignored.
 */
using System;
using System.Globalization;


namespace quatelor.Framework.ValueConverters
{
	public sealed class CoreStringIsNotNullOrWhiteSpaceConverter : CoreValueConverter<string, bool>, ICoreStringIsNotNullOrWhiteSpaceConverter
	{
		#region Construction and Destruction

		/// <summary>
		/// Initializes a new instance of <see cref="CoreStringIsNotNullOrWhiteSpaceConverter"/>.
		/// </summary>
		public CoreStringIsNotNullOrWhiteSpaceConverter()
		{
		}

		#endregion

		#region Methods - Interface ICoreValueConverter

		public override bool Convert(string value, CultureInfo culture = null, object parameter = null)
		{
			// Null, "" and a string of only spaces or tabs give false; " a " gives true.
			return !string.IsNullOrWhiteSpace(value);
		}

		#endregion
	}
}
