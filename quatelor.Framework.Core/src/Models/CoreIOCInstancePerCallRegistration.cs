/*
 * Describes a per-call registration: Filter is fixed to InstancePerCall and Lifetime to Transient,
 * and the concrete leaf holds a caller-factory resolver. Each level exposes a Resolver property
 * typed to its own level, backed by an abstract hook. The sealed leaf implements every hook by
 * returning its one stored resolver, so all three properties hand back the same object.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using quatelor.Framework.Enums;

// ReSharper disable once CheckNamespace
namespace quatelor.Framework.Models
{
	internal abstract class CoreIOCInstancePerCallRegistration : CoreIOCRegistration
	{
		#region [Properties: Public]
		public sealed override eCoreIOCMappingFilter Filter => eCoreIOCMappingFilter.InstancePerCall;
		public sealed override eCoreIOCLifetime Lifetime => eCoreIOCLifetime.Transient;
		#endregion
		
		#region [Properties: Internal]
		internal CoreIOCCallerFactoryScopeResolver Resolver => GetResolver1();
		#endregion
		
		#region [C'tor/D'tor]
		protected CoreIOCInstancePerCallRegistration(string instanceName) : base(instanceName)
		{
			// Intentionally left empty.
		}
		#endregion

		#region [Methods: Protected]
		protected abstract CoreIOCCallerFactoryScopeResolver GetResolver1();
		#endregion
	}

	internal abstract class CoreIOCInstancePerCallRegistration<TInterface> : CoreIOCInstancePerCallRegistration
		where TInterface : class
	{
		#region [Properties: Public]
		/// <summary>
		/// TypeOfInstance reports the interface, not the concrete class.
		/// </summary>
		public sealed override Type TypeOfInstance => typeof(TInterface);
		#endregion

		#region [Properties: Internal]
		internal CoreIOCCallerFactoryScopeResolver<TInterface> Resolver => GetResolver2();
		#endregion
		
		#region [C'tor/D'tor]
		protected CoreIOCInstancePerCallRegistration(string instanceName) : base(instanceName)
		{
			// Intentionally left empty.
		}
		#endregion

		#region [Methods: Protected]
		protected abstract CoreIOCCallerFactoryScopeResolver<TInterface> GetResolver2();
		#endregion
	}

	internal sealed class CoreIOCInstancePerCallRegistration<TInterface, TClass>(string                              instanceName,
	                                                                             CoreIOCCallerFactoryScopeResolver<TInterface, TClass> resolver)
		: CoreIOCInstancePerCallRegistration<TInterface>(instanceName)
		where TInterface : class
		where TClass : class, TInterface
	{
		#region [Properties: Internal]
		/// <summary>
		/// The resolver carries its own filter from its constructor, and that filter, not the
		/// Filter property above, decides whether the resolvers cache per scope.
		/// </summary>
		internal CoreIOCCallerFactoryScopeResolver<TInterface, TClass> Resolver { get; } = resolver;
		#endregion
		
		#region [Methods: Protected]
		protected override CoreIOCCallerFactoryScopeResolver GetResolver1()
			=> Resolver;

		/// <summary>
		/// Both hooks return the same stored resolver, which the base Resolver properties expose
		/// under their less specific types.
		/// </summary>
		protected override CoreIOCCallerFactoryScopeResolver<TInterface> GetResolver2()
			=> Resolver;
		#endregion
	}
}
