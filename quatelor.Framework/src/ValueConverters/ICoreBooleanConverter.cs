namespace quatelor.Framework.ValueConverters
{
	/// <summary>
	/// Untyped variant whose true and false values may be of any type.
	/// </summary>
	public interface ICoreBooleanConverter : ICoreBooleanConverter<object>
	{
	}
}
