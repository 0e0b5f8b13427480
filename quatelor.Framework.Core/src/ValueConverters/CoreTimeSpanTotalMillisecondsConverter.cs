using System;
using System.Globalization;


namespace quatelor.Framework.ValueConverters
{
	/// <summary>
	/// <para>
	/// The <c>CoreTimeSpanTotalMillisecondsConverter</c> type represents a
	/// <see cref="ICoreTimeSpanTotalMillisecondsConverter"/> which converts
	/// a <see cref="TimeSpan"/> value to a <b>double</b> value which returns
	/// the value of the current <see cref="TimeSpan"/> structure expressed in
	/// whole and fractional milliseconds.
	/// </para>
	/// </summary>
	public sealed class CoreTimeSpanTotalMillisecondsConverter : CoreValueConverter<TimeSpan, double>, ICoreTimeSpanTotalMillisecondsConverter
	{
		#region Properties - Interface ICoreValueConverter<TSource, TTarget>

		public override bool CanConvertBack => true;

		#endregion

		#region Construction and Destruction

		/// <summary>
		/// Initializes a new instance of <see cref="CoreTimeSpanTotalMillisecondsConverter"/>.
		/// </summary>
		public CoreTimeSpanTotalMillisecondsConverter()
		{
		}

		#endregion

		#region Methods - Interface ICoreValueConverter

		public override double Convert(TimeSpan value, CultureInfo culture = null, object parameter = null)
		{
			return value.TotalMilliseconds;
		}

		public override TimeSpan ConvertBack(double value, CultureInfo culture = null, object parameter = null)
		{
			// Fractions of a tick are cut toward zero; results beyond long's range are not checked
			// here.
			return new TimeSpan((long)(value * TimeSpan.TicksPerMillisecond));
		}

		#endregion
	}
}
