namespace quatelor.Framework.ValueConverters
{
	/// <summary>
	/// Yields true only when every flag is true.
	/// </summary>
	public interface ICoreBooleanAndConverter : ICoreMultiValueConverter<bool, bool>
	{
	}
}
