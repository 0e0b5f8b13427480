namespace quatelor.Framework.ValueConverters
{
	/// <summary>
	/// Tells whether the value is NaN.
	/// </summary>
	public interface ICoreDoubleIsNaNConverter : ICoreValueConverter<double, bool>
	{
	}
}
