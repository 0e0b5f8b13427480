namespace quatelor.Framework.ValueConverters
{
	/// <summary>
	/// Casts the value to the other type in both directions.
	/// </summary>
	public interface ICoreCastConverter<TSourceValue, TTargetValue> : ICoreValueConverter<TSourceValue, TTargetValue>
	{
	}
}
