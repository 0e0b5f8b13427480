using System;
using System.Globalization;
using System.Reflection;

namespace quatelor.Framework.ValueConverters
{
	/// <summary>
	/// Untyped view of a value converter; values pass as objects, so converters of different types
	/// can be chained.
	/// </summary>
	public interface ICoreValueConverter
	{
		Type TypeOfSourceValue { get; }

		TypeInfo TypeInfoOfSourceValue { get; }

		Type TypeOfTargetValue { get; }

		TypeInfo TypeInfoOfTargetValue { get; }

		bool CanConvert { get; }

		bool CanConvertBack { get; }

		object ConvertObject(object value, CultureInfo culture = null, object parameter = null);

		object ConvertObjectBack(object value, CultureInfo culture = null, object parameter = null);
	}
}
