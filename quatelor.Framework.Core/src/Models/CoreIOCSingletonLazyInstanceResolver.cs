/*
 * Hands out the Value of a Lazy<TClass> supplied by the registering code. When the object is
 * created, whether creation is thread-safe, and whether failures are cached all follow that Lazy's
 * own settings.
 */
using System;
using System.Diagnostics.CodeAnalysis;

// ReSharper disable once CheckNamespace
namespace quatelor.Framework.Models
{
	[SuppressMessage("ReSharper", "InconsistentNaming", Justification = "Symmetry.")]
	internal sealed class CoreIOCSingletonLazyInstanceResolver<
		TInterface,
		[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors
		                                | DynamicallyAccessedMemberTypes.NonPublicConstructors)]

		TClass>(Lazy<TClass> instance) : CoreIOCExplicitFactoryScopeResolver<TInterface, TClass>
		where TInterface : class
		where TClass : class, TInterface
	{
		#region [Fields: Private]
		private readonly Lazy<TClass> _instance = instance;
		#endregion

		#region [Methods: Internal]
		internal override TClass Resolve() => _instance.Value;
		#endregion
	}
}
