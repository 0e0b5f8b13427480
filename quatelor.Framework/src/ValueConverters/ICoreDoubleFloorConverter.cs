namespace quatelor.Framework.ValueConverters
{
	/// <summary>
	/// Rounds down to the next whole number.
	/// </summary>
	public interface ICoreDoubleFloorConverter : ICoreValueConverter<double, double>
	{
	}
}
