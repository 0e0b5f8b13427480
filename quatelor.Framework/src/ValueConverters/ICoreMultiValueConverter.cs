using System.Collections.Generic;
using System.Globalization;

namespace quatelor.Framework.ValueConverters
{
	/// <summary>
	/// Converts a list of source values to one target value and, where supported, back again.
	/// </summary>
	public interface ICoreMultiValueConverter<TSourceValue, TTargetValue>
	{
		bool CanConvert { get; }

		bool CanConvertBack { get; }

		TTargetValue Convert(IReadOnlyList<TSourceValue> value, CultureInfo culture = null, object parameter = null);

		IReadOnlyList<TSourceValue> ConvertBack(TTargetValue value, CultureInfo culture = null, object parameter = null);
	}
}
