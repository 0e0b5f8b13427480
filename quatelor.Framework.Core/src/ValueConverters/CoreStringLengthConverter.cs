/*
 * Maps a string to its count of UTF-16 code units, treating null the same as an empty string.
 */
using System;
using System.Globalization;


namespace quatelor.Framework.ValueConverters
{
	public sealed class CoreStringLengthConverter : CoreValueConverter<string, int>, ICoreStringLengthConverter
	{
		#region Construction and Destruction

		/// <summary>
		/// Initializes a new instance of <see cref="CoreStringLengthConverter"/>.
		/// </summary>
		public CoreStringLengthConverter()
		{
		}

		#endregion

		#region Methods - Interface ICoreValueConverter

		public override int Convert(string value, CultureInfo culture = null, object parameter = null)
		{
			// Null yields 0 rather than throwing, so the result cannot tell null apart from "".
			return value?.Length ?? 0;
		}

		#endregion
	}
}
