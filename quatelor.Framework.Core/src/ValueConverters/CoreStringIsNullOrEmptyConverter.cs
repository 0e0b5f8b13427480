/*
 * Maps a string to true when it is null or has no characters; the converter is stateless and
 * ignores culture and parameter.
 */
using System;
using System.Globalization;


namespace quatelor.Framework.ValueConverters
{
	public sealed class CoreStringIsNullOrEmptyConverter : CoreValueConverter<string, bool>, ICoreStringIsNullOrEmptyConverter
	{
		#region Construction and Destruction

		/// <summary>
		/// Initializes a new instance of <see cref="CoreStringIsNullOrEmptyConverter"/>.
		/// </summary>
		public CoreStringIsNullOrEmptyConverter()
		{
		}

		#endregion

		#region Methods - Interface ICoreValueConverter

		public override bool Convert(string value, CultureInfo culture = null, object parameter = null)
		{
			// A string of spaces counts as content here, so "  " gives false.
			return string.IsNullOrEmpty(value);
		}

		#endregion
	}
}
