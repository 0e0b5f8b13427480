using quatelor.Framework.BootstrapperModules;
using quatelor.Framework.Components;
using quatelor.Framework.Models;

namespace quatelor.Framework.Tests;

/// <summary>
/// Starts the framework like the example: CoreBootstrapper with CoreFrameworkBootstrapperModule,
/// started into the framework's IOC container.
/// </summary>
public static class TestFramework
{
	private static ICoreOwnerToken? _startupToken;

	private static readonly Lazy<ICoreIOCFactory> _factory = new(() =>
	{
		// The startup token is kept, or its finalizer would shut the shared framework down.
		_startupToken = Start(out var registry);
		return registry.Factory;
	});

	/// <summary>
	/// One framework shared by all tests, started on first use and never shut down.
	/// </summary>
	public static ICoreIOCFactory Factory => _factory.Value;

	/// <summary>
	/// A framework of its own, with further modules if given; disposing the returned token shuts
	/// it down.
	/// </summary>
	public static ICoreOwnerToken Start(out ICoreIOCRegistry registry, Action<ICoreBootstrapperModuleRegistry>? registerModules = null)
	{
		var bootstrapper = new CoreBootstrapper();
		bootstrapper.ModuleRegistry.RegisterModule<CoreFrameworkBootstrapperModule>();
		registerModules?.Invoke(bootstrapper.ModuleRegistry);
		registry = new CoreIOCRegistry();
		return bootstrapper.Startup(registry);
	}
}
