using System;
using System.Globalization;


namespace quatelor.Framework.ValueConverters
{
	/// <summary>
	/// <para>
	/// The <c>CoreTimeSpanTotalMicrosecondsConverter</c> type represents a
	/// <see cref="ICoreTimeSpanTotalMicrosecondsConverter"/> which converts
	/// a <see cref="TimeSpan"/> value to a <b>double</b> value which returns
	/// the value of the current <see cref="TimeSpan"/> structure expressed in
	/// whole and fractional microseconds.
	/// </para>
	/// </summary>
	public sealed class CoreTimeSpanTotalMicrosecondsConverter : CoreValueConverter<TimeSpan, double>, ICoreTimeSpanTotalMicrosecondsConverter
	{
		#region Constants - general

		/// <summary>
		/// 10000 ticks per millisecond gives 10 ticks per microsecond.
		/// </summary>
		private const double TicksPerMicrosecond = TimeSpan.TicksPerMillisecond / 1000d;

		#endregion

		#region Properties - Interface ICoreValueConverter<TSource, TTarget>

		public override bool CanConvertBack => true;

		#endregion

		#region Construction and Destruction

		/// <summary>
		/// Initializes a new instance of <see cref="CoreTimeSpanTotalMicrosecondsConverter"/>.
		/// </summary>
		public CoreTimeSpanTotalMicrosecondsConverter()
		{
		}

		#endregion

		#region Methods - Interface ICoreValueConverter

		public override double Convert(TimeSpan value, CultureInfo culture = null, object parameter = null)
		{
			// One tick is 0.1 microsecond, so 15 ticks give 1.5.
			return value.Ticks / TicksPerMicrosecond;
		}

		public override TimeSpan ConvertBack(double value, CultureInfo culture = null, object parameter = null)
		{
			// The cast drops fractions of a tick toward zero: 1.55 microseconds give 15 ticks.
			return TimeSpan.FromTicks((long)(value * TicksPerMicrosecond));
		}

		#endregion
	}
}
