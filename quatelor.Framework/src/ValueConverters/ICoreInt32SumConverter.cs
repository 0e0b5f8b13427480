namespace quatelor.Framework.ValueConverters
{
	/// <summary>
	/// Adds the values; FallbackValue stands for an empty list.
	/// </summary>
	public interface ICoreInt32SumConverter : ICoreMultiValueConverter<int, int>
	{
		int FallbackValue { get; set; }
	}
}
