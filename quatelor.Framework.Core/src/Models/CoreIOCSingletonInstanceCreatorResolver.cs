/*
 * Builds a singleton on the first Resolve through the container's instance creator for TClass,
 * called without a parameter dictionary. The Lazy<TClass> created from a delegate uses thread-safe
 * execution-and-publication mode, so concurrent first calls build one instance. An exception from
 * creation is cached and rethrown on every later Resolve. Instances are not passed to any lifetime
 * cache here.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using quatelor.Framework.Components;

// ReSharper disable once CheckNamespace
namespace quatelor.Framework.Models
{
	[SuppressMessage("ReSharper", "InconsistentNaming", Justification = "Symmetry.")]
	internal sealed class CoreIOCSingletonInstanceCreatorResolver<
		TInterface,
		[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors
		                                | DynamicallyAccessedMemberTypes.NonPublicConstructors
		                                | DynamicallyAccessedMemberTypes.PublicFields
		                                | DynamicallyAccessedMemberTypes.NonPublicFields
		                                | DynamicallyAccessedMemberTypes.PublicProperties
		                                | DynamicallyAccessedMemberTypes.NonPublicProperties)]
		TClass> : CoreIOCExplicitFactoryScopeResolver<TInterface, TClass>
		where TInterface : class
		where TClass : class, TInterface
	{
		#region [Fields: Private]
		/// <summary>
		/// Kept only so the deferred CreateInstance can reach the instance creator on first use.
		/// </summary>
		private readonly CoreIOCContainer _container;
		private readonly Lazy<TClass> _instance;
		#endregion

		#region [C'tor/D'tor]
		internal CoreIOCSingletonInstanceCreatorResolver(CoreIOCContainer container)
		{
			_container = container;
			_instance = new Lazy<TClass>(CreateInstance);
		}
		#endregion

		#region [Methods: Internal]
		internal override TClass Resolve() => _instance.Value;
		#endregion

		#region [Methods: Private]
		private TClass CreateInstance()
			=> _container.GetInstanceCreator<TClass>().CreateInstance();
		#endregion
	}
}
