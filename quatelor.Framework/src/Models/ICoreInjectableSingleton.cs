namespace quatelor.Framework.Models
{
	/// <summary>
	/// Provides the singleton that an injector property generated for <c>[CoreGenerateInjector]</c> reads.
	/// </summary>
	/// <typeparam name="TInstance">The type of the instances provided.</typeparam>
	public interface ICoreInjectableSingleton<TInstance>
		where TInstance : class
	{
		/// <summary>
		/// Gets the singleton of type <typeparamref name="TResult"/>.
		/// </summary>
		TResult Get<TResult>() where TResult : class, TInstance;
	}
}
