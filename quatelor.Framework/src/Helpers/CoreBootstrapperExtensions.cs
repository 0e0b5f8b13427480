using System;
using System.Diagnostics.CodeAnalysis;
using quatelor.Framework.Components;
using quatelor.Framework.MemberTemplates;
using quatelor.Framework.Models;

namespace quatelor.Framework.Helpers
{
	/// <summary>
	/// Defines static helpers and extensions for use with <see cref="ICoreBootstrapper"/>.
	/// </summary>
	public static class CoreBootstrapperExtensions
	{
		/// <summary>
		/// Creates the begin scope for service resolution and returns a token object that can be used to dispose it.
		/// </summary>
		/// <returns>token</returns>
		/// <exception cref="ArgumentNullException"><paramref name="scopeFactory"/> or <paramref name="bootstrapper"/> is <see langword="null"/></exception>
		public static ICoreOwnerToken<ICoreIOCFactory> CreateScope(this ICoreIOCCreateScopeMethod scopeFactory, ICoreBootstrapper bootstrapper)
		{
			if (scopeFactory == null)
			{
				throw new ArgumentNullException(nameof(scopeFactory));
			}
			if (bootstrapper == null)
			{
				throw new ArgumentNullException(nameof(bootstrapper));
			}
			return CreateScopeInternal(scopeFactory, bootstrapper, null);
		}

		/// <summary>
		/// Creates the begin scope for service resolution and returns a token object that can be used to dispose it.
		/// </summary>
		/// <param name="parameters">parameters to create the scope</param>
		/// <returns>token</returns>
		/// <exception cref="ArgumentNullException"><paramref name="scopeFactory"/> or <paramref name="bootstrapper"/> is <see langword="null"/></exception>
		public static ICoreOwnerToken<ICoreIOCFactory> CreateScope(this ICoreIOCCreateScopeMethod scopeFactory, ICoreBootstrapper bootstrapper, params CoreIOCParameter[]? parameters)
		{
			if (scopeFactory == null)
			{
				throw new ArgumentNullException(nameof(scopeFactory));
			}
			if (bootstrapper == null)
			{
				throw new ArgumentNullException(nameof(bootstrapper));
			}
			return CreateScopeInternal(scopeFactory, bootstrapper, parameters);
		}

		/// <summary>
		/// Creates the begin scope for service resolution and returns a token object that can be used to dispose it.
		/// </summary>
		/// <returns>token</returns>
		/// <exception cref="ArgumentNullException"><paramref name="scopeFactory"/> is <see langword="null"/></exception>
		public static ICoreOwnerToken<ICoreIOCFactory> CreateScope<TBootstrapperModule>(this ICoreIOCCreateScopeMethod scopeFactory)
			where TBootstrapperModule : class, ICoreBootstrapperModule, new()
		{
			if (scopeFactory == null)
			{
				throw new ArgumentNullException(nameof(scopeFactory));
			}
			return CreateScopeInternal<TBootstrapperModule>(scopeFactory, null);
		}

		/// <summary>
		/// Creates the begin scope for service resolution and returns a token object that can be used to dispose it.
		/// </summary>
		/// <param name="parameters">parameters to create the scope</param>
		/// <returns>token</returns>
		/// <exception cref="ArgumentNullException"><paramref name="scopeFactory"/> is <see langword="null"/></exception>
		public static ICoreOwnerToken<ICoreIOCFactory> CreateScope<TBootstrapperModule>(this ICoreIOCCreateScopeMethod scopeFactory, params CoreIOCParameter[]? parameters)
			where TBootstrapperModule : class, ICoreBootstrapperModule, new()
		{
			if (scopeFactory == null)
			{
				throw new ArgumentNullException(nameof(scopeFactory));
			}
			return CreateScopeInternal<TBootstrapperModule>(scopeFactory, parameters);
		}

		/// <summary>
		/// Scope creation is delegated to the bootstrapper, which decides how the parameters are
		/// applied.
		/// </summary>
		private static ICoreOwnerToken<ICoreIOCFactory> CreateScopeInternal(ICoreIOCCreateScopeMethod scopeFactory, ICoreBootstrapper bootstrapper, CoreIOCParameter[]? parameters)
		{
			return bootstrapper.CreateScope(scopeFactory, parameters);
		}

		/// <summary>
		/// The module type is handed over through a callback, so the bootstrapper is only built
		/// once the scope's registry exists.
		/// </summary>
		private static ICoreOwnerToken<ICoreIOCFactory> CreateScopeInternal<TBootstrapperModule>(ICoreIOCCreateScopeMethod scopeFactory, CoreIOCParameter[]? parameters)
			where TBootstrapperModule : class, ICoreBootstrapperModule, new()
		{
			return scopeFactory.CreateScope(ConfigureBootstrapper<TBootstrapperModule>, parameters);
		}

		/// <summary>
		/// A bootstrapper is resolved from the new scope's factory, the module is registered before
		/// Startup, and the returned disposable ends that startup with the scope.
		/// </summary>
		private static IDisposable ConfigureBootstrapper<TBootstrapperModule>(ICoreIOCRegistry registry)
			where TBootstrapperModule : class, ICoreBootstrapperModule, new()
		{
			var bootstrapper = registry.Factory.CreateInstanceOf<ICoreBootstrapper>();
			bootstrapper.ModuleRegistry.RegisterModule<TBootstrapperModule>();
			return bootstrapper.Startup(registry);
		}
	}
}
