using quatelor.Framework.BootstrapperModules;
using quatelor.Framework.Components;
using quatelor.Framework.Models;

// The framework keeps one resolver per process (CoreIOCHelper): frameworks start one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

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
		// Kept, so that no finalizer shuts the shared framework down.
		_startupToken = StartNew(out var registry);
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
		// The shared framework starts first and keeps CoreIOCHelper's process-wide resolver.
		_ = Factory;
		return StartNew(out registry, registerModules);
	}

	private static ICoreOwnerToken StartNew(out ICoreIOCRegistry registry, Action<ICoreBootstrapperModuleRegistry>? registerModules = null)
	{
		var bootstrapper = new CoreBootstrapper();
		bootstrapper.ModuleRegistry.RegisterModule<CoreFrameworkBootstrapperModule>();
		registerModules?.Invoke(bootstrapper.ModuleRegistry);
		registry = new CoreIOCRegistry();
		return bootstrapper.Startup(registry);
	}
}
