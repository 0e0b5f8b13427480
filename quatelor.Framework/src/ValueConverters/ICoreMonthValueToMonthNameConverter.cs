namespace quatelor.Framework.ValueConverters
{
	/// <summary>
	/// Maps a month number to the culture's month name.
	/// </summary>
	public interface ICoreMonthValueToMonthNameConverter : ICoreValueConverter<int, string>
	{
		bool UseAbbreviatedNames { get; set; }
	}
}
