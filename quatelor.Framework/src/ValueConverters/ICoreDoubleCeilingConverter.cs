namespace quatelor.Framework.ValueConverters
{
	/// <summary>
	/// Rounds up to the next whole number.
	/// </summary>
	public interface ICoreDoubleCeilingConverter : ICoreValueConverter<double, double>
	{
	}
}
