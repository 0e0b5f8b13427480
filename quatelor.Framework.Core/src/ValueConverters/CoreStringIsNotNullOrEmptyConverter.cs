/*
 * Maps a string to true when it holds at least one character; the converter keeps no state and
 * ignores culture and parameter.
 */
using System;
using System.Globalization;


namespace quatelor.Framework.ValueConverters
{
	public sealed class CoreStringIsNotNullOrEmptyConverter : CoreValueConverter<string, bool>, ICoreStringIsNotNullOrEmptyConverter
	{
		#region Construction and Destruction

		/// <summary>
		/// Initializes a new instance of <see cref="CoreStringIsNotNullOrEmptyConverter"/>.
		/// </summary>
		public CoreStringIsNotNullOrEmptyConverter()
		{
		}

		#endregion

		#region Methods - Interface ICoreValueConverter

		public override bool Convert(string value, CultureInfo culture = null, object parameter = null)
		{
			// Null and "" both give false, while a string of only spaces gives true.
			return !string.IsNullOrEmpty(value);
		}

		#endregion
	}
}
