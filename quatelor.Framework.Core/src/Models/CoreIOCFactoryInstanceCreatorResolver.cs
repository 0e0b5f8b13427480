/*
 * Resolves a mapping by asking the container for TClass's instance creator and letting it build
 * the object with the caller's parameters. With the InstancePerScope filter, the result is kept in
 * the factory's ScopeInstanceCache with this resolver as key, so one instance exists per resolver
 * and scope. Any other filter builds a new instance per call. Each newly built instance passes
 * through AddInstanceToLifetimeObjectCache.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using quatelor.Framework.Components;
using quatelor.Framework.Enums;

// ReSharper disable once CheckNamespace
namespace quatelor.Framework.Models
{
	/// <summary>
	/// The DynamicallyAccessedMembers annotation tells the trimmer to keep TClass's constructors,
	/// fields and properties for reflection-based access.
	/// </summary>
	[SuppressMessage("ReSharper", "InconsistentNaming", Justification = "Symmetry.")]
	internal sealed class CoreIOCFactoryInstanceCreatorResolver<
		TInterface,
		[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors
		                                | DynamicallyAccessedMemberTypes.NonPublicConstructors
		                                | DynamicallyAccessedMemberTypes.PublicFields
		                                | DynamicallyAccessedMemberTypes.NonPublicFields
		                                | DynamicallyAccessedMemberTypes.PublicProperties
		                                | DynamicallyAccessedMemberTypes.NonPublicProperties)]
		TClass>(eCoreIOCMappingFilter                                             filter,
                        CoreIOCCallerFactoryScopeResolverOptions options)
            : CoreIOCCallerFactoryScopeResolver<TInterface, TClass>(filter, options)
		where TInterface : class
		where TClass : class, TInterface
	{
		#region [Methods: Internal]
		internal override TClass Resolve(CoreIOCFactory                   factory,
                                         ICoreIOCParameterDictionary?      parameterDictionary)
		{
			if (Filter != eCoreIOCMappingFilter.InstancePerScope)
				return CreateInstance(factory, parameterDictionary);

			var cache = factory.ScopeInstanceCache;
			// On a cache hit the stored instance is returned and this call's parameter dictionary
			// is ignored; only the call that fills the scope entry uses its parameters.
			if (!cache.TryGet(this, out Object? instance))
				instance = cache.GetOrAdd(this, _ => CreateInstance(factory, parameterDictionary));

			return (TClass)instance!;
		}

		/// <summary>
		/// Instance factories are stored in the factory's InstanceFactoryCache under the tuple from
		/// GetCacheKey, so a factory already cached for the same type is reused.
		/// </summary>
		internal override ICoreIOCInstanceFactory GetInstanceFactory(Type typeOfInstance, CoreIOCFactory factory)
			=> (ICoreIOCInstanceFactory)factory.InstanceFactoryCache.GetOrAdd(GetCacheKey(typeOfInstance),
			                                                                  _ => CreateInstanceFactory(typeOfInstance, factory));
		#endregion

		#region [Methods: Private]
		private static CoreIOCInstanceCreator<TClass> GetInstanceCreator(CoreIOCFactory factory)
			=> factory.Container.GetInstanceCreator<TClass>();

		private static ICoreIOCInstanceFactory CreateInstanceFactory(Type typeOfInstance, CoreIOCFactory factory)
			=> GetInstanceCreator(factory).CreateInstanceFactory(typeOfInstance);

		private TClass CreateInstance(CoreIOCFactory                 factory,
                                      ICoreIOCParameterDictionary?     parameterDictionary)
		{
			TClass result = GetInstanceCreator(factory).CreateInstance(parameterDictionary);
			AddInstanceToLifetimeObjectCache(result, factory);
			return result;
		}
		#endregion
	}
}
