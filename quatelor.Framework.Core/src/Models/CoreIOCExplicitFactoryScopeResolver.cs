/*
 * Mirrors the caller-factory resolver hierarchy for resolvers that need no factory or parameters.
 * The untyped Resolve and the TInterface Resolve each forward to an abstract hook, and the
 * TInterface/TClass level seals both hooks onto its own abstract Resolve returning the concrete
 * class.
 */
using System;

// ReSharper disable once CheckNamespace
namespace quatelor.Framework.Models
{
	internal abstract class CoreIOCExplicitFactoryScopeResolver
	{
		#region [Methods: Internal]
		internal Object Resolve()
			=> Resolve1();
		#endregion

		#region [Methods: Protected]
		protected abstract Object Resolve1();
		#endregion
	}

	internal abstract class CoreIOCExplicitFactoryScopeResolver<TInterface>
		: CoreIOCExplicitFactoryScopeResolver
		where TInterface : class
	{
		#region [Methods: Internal]
		internal TInterface Resolve()
			=> Resolve2();
		#endregion
		
		#region [Methods: Protected]
		protected abstract TInterface Resolve2();
		#endregion
	}

	internal abstract class CoreIOCExplicitFactoryScopeResolver<TInterface, TClass>
		: CoreIOCExplicitFactoryScopeResolver<TInterface>
		where TInterface : class
		where TClass : class, TInterface
	{
		#region [Methods: Protected]
		/// <summary>
		/// Resolve here binds to the TClass-returning member below, which hides the base versions.
		/// </summary>
		protected sealed override Object Resolve1()
			=> Resolve();
		
		protected sealed override TInterface Resolve2()
			=> Resolve();
		#endregion
		
		#region [Methods: Internal]
		internal abstract TClass Resolve();
		#endregion
	}
}
