// ReSharper disable once CheckNamespace
namespace quatelor.Framework.Models
{
	/// <summary>
	/// Singleton resolver around an instance supplied at construction; Resolve returns that same
	/// object every time, and nothing here creates it or pushes it to a lifetime cache.
	/// </summary>
	internal sealed class CoreIOCSingletonFixedInstanceResolver<TInterface, TClass> : CoreIOCExplicitFactoryScopeResolver<TInterface, TClass>
		where TInterface : class
		where TClass : class, TInterface
	{
		#region [Fields: Private]
		private readonly TClass _instance;
		#endregion

		#region [C'tor/D'tor]
		internal CoreIOCSingletonFixedInstanceResolver(TClass instance)
			=> _instance = instance;
		#endregion

		#region [Methods: Internal]
		internal override TClass Resolve() => _instance;
		#endregion
	}
}
