namespace quatelor.Framework.ValueConverters
{
	/// <summary>
	/// Yields true when any flag is true.
	/// </summary>
	public interface ICoreBooleanOrConverter : ICoreMultiValueConverter<bool, bool>
	{
	}
}
