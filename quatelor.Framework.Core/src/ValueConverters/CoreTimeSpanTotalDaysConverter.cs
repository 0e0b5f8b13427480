using System;
using System.Globalization;


namespace quatelor.Framework.ValueConverters
{
	/// <summary>
	/// <para>
	/// The <c>CoreTimeSpanTotalDaysConverter</c> type represents a
	/// <see cref="ICoreTimeSpanTotalDaysConverter"/> which converts
	/// a <see cref="TimeSpan"/> value to a <b>double</b> value which returns
	/// the value of the current <see cref="TimeSpan"/> structure expressed in
	/// whole and fractional days.
	/// </para>
	/// </summary>
	public sealed class CoreTimeSpanTotalDaysConverter : CoreValueConverter<TimeSpan, double>, ICoreTimeSpanTotalDaysConverter
	{
		#region Properties - Interface ICoreValueConverter<TSource, TTarget>

		/// <summary>
		/// Converting back can differ slightly from the source because of double rounding.
		/// </summary>
		public override bool CanConvertBack => true;

		#endregion

		#region Construction and Destruction

		/// <summary>
		/// Initializes a new instance of <see cref="CoreTimeSpanTotalDaysConverter"/>.
		/// </summary>
		public CoreTimeSpanTotalDaysConverter()
		{
		}

		#endregion

		#region Methods - Interface ICoreValueConverter

		public override double Convert(TimeSpan value, CultureInfo culture = null, object parameter = null)
		{
			return value.TotalDays;
		}

		public override TimeSpan ConvertBack(double value, CultureInfo culture = null, object parameter = null)
		{
			// FromDays throws OverflowException for values beyond TimeSpan's range and
			// ArgumentException for NaN.
			return TimeSpan.FromDays(value);
		}

		#endregion
	}
}
