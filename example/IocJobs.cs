/*
 * Run shows an IOC overlay registry, a relay owner token and an instance pool against the given
 * container. RunHost starts its own bootstrapper with the framework module and registers it
 * together with a host application builder. It then builds the host and checks that the host
 * provider resolved from the registry holds that built host.
 */
using Microsoft.Extensions.Hosting;
using quatelor.Framework.BootstrapperModules;
using quatelor.Framework.Components;

namespace quatelor.Framework.Example;

internal static class IocJobs
{
	public static void Run(ICoreIOCFactory factory)
	{
		// IOC: an overlay registry over the container, a singleton and a transient resolved from it.
		var overlay = factory.CreateOverlayRegistry();
		// The transient registration maps the interface to List<string>, and the output compares
		// two resolutions by reference. The singleton registration supplies one given instance,
		// compared with StringComparer.Ordinal.
		overlay.Register<ICollection<string>>().AsTransientOf<List<string>>();
		overlay.Register<IComparer<string>>().AsSingletonOf(StringComparer.Ordinal);
		var overlayFactory = overlay.Factory;
		Console.WriteLine($"ioc: transient new each time = {!ReferenceEquals(overlayFactory.CreateInstanceOf<ICollection<string>>(), overlayFactory.CreateInstanceOf<ICollection<string>>())}, singleton = {overlayFactory.GetInstanceOf<IComparer<string>>() == StringComparer.Ordinal}");

		// Owner tokens: a relay token with a key calls back once.
		var calls = 0;
		var token = factory.GetInstanceOf<ICoreOwnerTokenFactory>().RelayToken.WithKey("owner token").Call(key => calls++).Create();
		// Dispose is called twice, and the printed count shows how many times the keyed callback
		// ran across both calls.
		token.Dispose();
		token.Dispose();
		Console.WriteLine($"owner token: callbacks after two disposes = {calls}");

		// Instance pools: a recycled instance is handed out again.
		var pool = factory.GetInstanceOf<ICoreInstancePoolFactory>().CreateInstancePool<List<int>>(cleanup: list => list.Clear());
		// The pool was created with a cleanup that clears the list. The instance is recycled and
		// then compared by reference with the next GetInstance result.
		var first = pool.GetInstance();
		pool.Recycle(first);
		Console.WriteLine($"instance pool: reused = {ReferenceEquals(first, pool.GetInstance())}");
	}

	public static void RunHost()
	{
		var bootstrapper = new CoreBootstrapper();
		bootstrapper.ModuleRegistry.RegisterModule<CoreFrameworkBootstrapperModule>();
		var registry = new CoreIOCRegistry();

		// The same registry is passed to Register and later resolved from. Init builds the host
		// from the builder and returns the registry's factory. The token is disposed when RunHost
		// returns, after the check.
		using var hostToken = bootstrapper.Startup()
			.Register(registry, Host.CreateApplicationBuilder())
			.Init(builder => builder.Build(), host => registry.Factory);

		var hostProvider = registry.Factory.GetInstanceOf<ICoreBootstrapperHostProvider>();
		Console.WriteLine($"host: provider holds the built host = {ReferenceEquals(hostProvider.Host, hostToken.Instance)}");
	}
}
