namespace quatelor.Framework.Extensions;

internal static class CoreLetExtensions
{
	/// <summary>
	/// Passes the value to a function and returns its result, so that it can follow a ?. chain.
	/// </summary>
	internal static TResult Let<TValue, TResult>(this TValue value, Func<TValue, TResult> func) => func(value);
}
