using System.Globalization;

namespace quatelor.Framework.ValueConverters
{
	/// <summary>
	/// Converts a source value to a target value and, where supported, back again.
	/// </summary>
	public interface ICoreValueConverter<TSourceValue, TTargetValue> : ICoreValueConverter
	{
		TTargetValue Convert(TSourceValue value);

		TTargetValue Convert(TSourceValue value, CultureInfo culture = null, object parameter = null);

		TSourceValue ConvertBack(TTargetValue value);

		TSourceValue ConvertBack(TTargetValue value, CultureInfo culture = null, object parameter = null);

		/// <summary>
		/// The same converter seen from the other side: Convert runs ConvertBack and vice versa.
		/// </summary>
		ICoreValueConverter<TTargetValue, TSourceValue> Reverse();
	}
}
