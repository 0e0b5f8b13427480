namespace quatelor.Framework.ValueConverters
{
	/// <summary>
	/// Rounds a double to the nearest int.
	/// </summary>
	public interface ICoreDoubleToInt32Converter : ICoreValueConverter<double, int>
	{
	}
}
