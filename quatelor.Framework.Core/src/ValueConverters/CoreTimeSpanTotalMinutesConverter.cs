using System;
using System.Globalization;


namespace quatelor.Framework.ValueConverters
{
	/// <summary>
	/// <para>
	/// The <c>CoreTimeSpanTotalMinutesConverter</c> type represents a
	/// <see cref="ICoreTimeSpanTotalMinutesConverter"/> which converts
	/// a <see cref="TimeSpan"/> value to a <b>double</b> value which returns
	/// the value of the current <see cref="TimeSpan"/> structure expressed in
	/// whole and fractional minutes.
	/// </para>
	/// </summary>
	public sealed class CoreTimeSpanTotalMinutesConverter : CoreValueConverter<TimeSpan, double>, ICoreTimeSpanTotalMinutesConverter
	{
		#region Properties - Interface ICoreValueConverter<TSource, TTarget>

		public override bool CanConvertBack => true;

		#endregion

		#region Construction and Destruction

		/// <summary>
		/// Initializes a new instance of <see cref="CoreTimeSpanTotalMinutesConverter"/>.
		/// </summary>
		public CoreTimeSpanTotalMinutesConverter()
		{
		}

		#endregion

		#region Methods - Interface ICoreValueConverter

		public override double Convert(TimeSpan value, CultureInfo culture = null, object parameter = null)
		{
			return value.TotalMinutes;
		}

		public override TimeSpan ConvertBack(double value, CultureInfo culture = null, object parameter = null)
		{
			// Values outside TimeSpan's range throw OverflowException, and NaN throws
			// ArgumentException.
			return TimeSpan.FromMinutes(value);
		}

		#endregion
	}
}
