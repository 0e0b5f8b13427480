/*
 * Describes a singleton registration: Filter and Lifetime are both fixed to Singleton, and the
 * concrete leaf holds an explicit resolver that needs no caller factory. The untyped, TInterface
 * and TInterface/TClass levels each expose a Resolver property typed to their level, backed by
 * abstract hooks. The sealed leaf answers those hooks with its single stored resolver, so any
 * level yields the same object.
 */
using System;
using quatelor.Framework.Enums;

// ReSharper disable once CheckNamespace
namespace quatelor.Framework.Models
{
	internal abstract class CoreIOCSingletonRegistration : CoreIOCRegistration
	{
		#region [Properties: Public]
		public sealed override eCoreIOCMappingFilter Filter => eCoreIOCMappingFilter.Singleton;
		public sealed override eCoreIOCLifetime Lifetime => eCoreIOCLifetime.Singleton;
		#endregion
		
		#region [Properties: Internal]
		internal CoreIOCExplicitFactoryScopeResolver Resolver => GetResolver1();
		#endregion
		
		#region [C'tor/D'tor]
		protected CoreIOCSingletonRegistration(String instanceName) : base(instanceName)
		{
			// Intentionally left empty.
		}
		#endregion
		
		#region [Methods: Protected]
		protected abstract CoreIOCExplicitFactoryScopeResolver GetResolver1();
		#endregion
	}

	internal abstract class CoreIOCSingletonRegistration<TInterface> : CoreIOCSingletonRegistration
		where TInterface : class
	{
		#region [Properties: Public]
		/// <summary>
		/// Reports typeof(TInterface), not the concrete TClass.
		/// </summary>
		public sealed override Type TypeOfInstance => typeof(TInterface);
		#endregion

		#region [Properties: Internal]
		internal CoreIOCExplicitFactoryScopeResolver<TInterface> Resolver => GetResolver2();
		#endregion
		
		#region [C'tor/D'tor]
		protected CoreIOCSingletonRegistration(String instanceName) : base(instanceName)
		{
			// Intentionally left empty.
		}
		#endregion
		
		#region [Methods: Protected]
		protected abstract CoreIOCExplicitFactoryScopeResolver<TInterface> GetResolver2();
		#endregion
	}

	/// <summary>
	/// Any explicit resolver fits here, such as the fixed-instance, Lazy, instance-creator or relay
	/// resolvers; the registration only stores and returns it.
	/// </summary>
	internal sealed class CoreIOCSingletonRegistration<TInterface, TClass>(String instanceName,
	                                                   CoreIOCExplicitFactoryScopeResolver<TInterface, TClass> resolver)
		: CoreIOCSingletonRegistration<TInterface>(instanceName)
		where TInterface : class
		where TClass : class, TInterface
	{
		#region [Properties: Internal]
		internal CoreIOCExplicitFactoryScopeResolver<TInterface, TClass> Resolver { get; } = resolver;
		#endregion
		
		#region [Methods: Protected]
		protected override CoreIOCExplicitFactoryScopeResolver GetResolver1()
			=> Resolver;
			
		protected override CoreIOCExplicitFactoryScopeResolver<TInterface> GetResolver2()
			=> Resolver;
		#endregion
	}
}
