namespace quatelor.Framework.ValueConverters
{
	/// <summary>
	/// Casts with as, so a value of another type gives null.
	/// </summary>
	public interface ICoreSafeCastConverter<TSourceValue, TTargetValue> : ICoreValueConverter<TSourceValue, TTargetValue>
		where TSourceValue : class
		where TTargetValue : class
	{
	}
}
