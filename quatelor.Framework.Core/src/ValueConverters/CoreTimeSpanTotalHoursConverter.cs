using System;
using System.Globalization;


namespace quatelor.Framework.ValueConverters
{
	/// <summary>
	/// <para>
	/// The <c>CoreTimeSpanTotalHoursConverter</c> type represents a
	/// <see cref="ICoreTimeSpanTotalHoursConverter"/> which converts
	/// a <see cref="TimeSpan"/> value to a <b>double</b> value which returns
	/// the value of the current <see cref="TimeSpan"/> structure expressed in
	/// whole and fractional hours.
	/// </para>
	/// </summary>
	public sealed class CoreTimeSpanTotalHoursConverter : CoreValueConverter<TimeSpan, double>, ICoreTimeSpanTotalHoursConverter
	{
		#region Properties - Interface ICoreValueConverter<TSource, TTarget>

		public override bool CanConvertBack => true;

		#endregion

		#region Construction and Destruction

		/// <summary>
		/// Initializes a new instance of <see cref="CoreTimeSpanTotalHoursConverter"/>.
		/// </summary>
		public CoreTimeSpanTotalHoursConverter()
		{
		}

		#endregion

		#region Methods - Interface ICoreValueConverter

		public override double Convert(TimeSpan value, CultureInfo culture = null, object parameter = null)
		{
			return value.TotalHours;
		}

		public override TimeSpan ConvertBack(double value, CultureInfo culture = null, object parameter = null)
		{
			// Values outside TimeSpan's range throw OverflowException, and NaN throws
			// ArgumentException.
			return TimeSpan.FromHours(value);
		}

		#endregion
	}
}
