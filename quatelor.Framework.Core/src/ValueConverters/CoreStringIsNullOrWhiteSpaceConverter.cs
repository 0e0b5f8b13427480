/*
 * Maps a string to true when it is null, empty or made only of white-space characters, without
 * using culture, parameter or any state.
 */
using System;
using System.Globalization;


namespace quatelor.Framework.ValueConverters
{
	public sealed class CoreStringIsNullOrWhiteSpaceConverter : CoreValueConverter<string, bool>, ICoreStringIsNullOrWhiteSpaceConverter
	{
		#region Construction and Destruction

		/// <summary>
		/// Initializes a new instance of <see cref="CoreStringIsNullOrWhiteSpaceConverter"/>.
		/// </summary>
		public CoreStringIsNullOrWhiteSpaceConverter()
		{
		}

		#endregion

		#region Methods - Interface ICoreValueConverter

		public override bool Convert(string value, CultureInfo culture = null, object parameter = null)
		{
			// Spaces alone give true, while " x " gives false, since one non-white-space character
			// is enough.
			return string.IsNullOrWhiteSpace(value);
		}

		#endregion
	}
}
