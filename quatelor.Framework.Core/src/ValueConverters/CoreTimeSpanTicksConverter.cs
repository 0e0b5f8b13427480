using System;
using System.Globalization;


namespace quatelor.Framework.ValueConverters
{
	/// <summary>
	/// <para>
	/// The <c>CoreTimeSpanTicksConverter</c> type represents a
	/// <see cref="ICoreTimeSpanTicksConverter"/> which converts
	/// a <see cref="TimeSpan"/> value to a <b>long</b> value which represents
	/// the number of ticks that represent the value of the current
	/// <see cref="TimeSpan"/> structure.
	/// </para>
	/// </summary>
	public sealed class CoreTimeSpanTicksConverter : CoreValueConverter<TimeSpan, long>, ICoreTimeSpanTicksConverter
	{
		#region Properties - Interface ICoreValueConverter<TSource, TTarget>

		/// <summary>
		/// The round trip is exact, since ticks are TimeSpan's own unit.
		/// </summary>
		public override bool CanConvertBack => true;

		#endregion

		#region Construction and Destruction

		/// <summary>
		/// Initializes a new instance of <see cref="CoreTimeSpanTicksConverter"/>.
		/// </summary>
		public CoreTimeSpanTicksConverter()
		{
		}

		#endregion

		#region Methods - Interface ICoreValueConverter

		public override long Convert(TimeSpan value, CultureInfo culture = null, object parameter = null)
		{
			return value.Ticks;
		}

		public override TimeSpan ConvertBack(long value, CultureInfo culture = null, object parameter = null)
		{
			// Any long is accepted, including negative values.
			return TimeSpan.FromTicks(value);
		}

		#endregion
	}
}
