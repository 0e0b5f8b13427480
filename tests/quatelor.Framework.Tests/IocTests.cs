/*
 * Covers startup and shutdown through a bootstrapper module, registration lifetimes, IoC error
 * exceptions, owner tokens, instance pools and host-builder startup. ProbeModule yields its route
 * step first and then declares that the route must run after the registration. Its initialize step
 * pushes the singleton Probe into the lifetime objects that shutdown disposes. Most tests work on
 * an overlay registry over TestFramework.Factory, so their registrations stay out of the shared
 * factory.
 */
using Microsoft.Extensions.Hosting;
using quatelor.Framework.Components;
using quatelor.Framework.Enums;
using quatelor.Framework.Exceptions;
using quatelor.Framework.MemberTemplates;
using quatelor.Framework.Models;
using Xunit;

namespace quatelor.Framework.Tests;

public class IocTests
{
	public interface IProbe { }

	public interface IProbeRoute { }

	public sealed class Probe : IProbe, IProbeRoute, IDisposable
	{
		public bool IsDisposed { get; private set; }

		public void Dispose() => IsDisposed = true;
	}

	public interface IBox<T> { }

	public interface IBoxRoute<T> { }

	public sealed class Box<T> : IBox<T>, IBoxRoute<T> { }

	/// <summary>
	/// Its route step comes first but must run after the registration it routes to.
	/// </summary>
	public sealed class ProbeModule : CoreBootstrapperModule
	{
		protected override IEnumerable<ICoreIOCRegisterStep> GetRegisterSteps()
		{
			yield return Step(RegisterRoute);
			yield return Step(RegisterProbe);
		}

		protected override IEnumerable<ICoreIOCInitializeStep> GetInitializeSteps()
		{
			yield return Step(InitProbe);
		}

		protected override void SetupDependencies(ICoreBootstrapperDependencyTracker dependencyTracker)
			=> dependencyTracker.Call(Step(RegisterRoute)).After(Step(RegisterProbe));

		public void RegisterProbe(ICoreIOCRegistry registry) => registry.Register<Probe>().AsSingleton();

		public void RegisterRoute(ICoreIOCRegistry registry) => registry.Register<IProbe>().AsRouteTo<Probe>();

		public void InitProbe(ICoreIOCFactory factory, ICorePushOne<IDisposable> lifetimeObjects)
			=> lifetimeObjects.Push(factory.GetInstanceOf<Probe>());
	}

	[Fact]
	public void StartupRunsModulesInOrderAndShutdownDisposesLifetimeObjects()
	{
		var token = TestFramework.Start(out var registry, modules => modules.RegisterModule<ProbeModule>());
		var probe = registry.Factory.GetInstanceOf<Probe>();

		Assert.NotNull(registry.Factory.GetInstanceOf<ICoreOwnerTokenFactory>());
		// IProbe routes to the Probe registration, so both resolve to the one singleton.
		Assert.Same(probe, registry.Factory.GetInstanceOf<IProbe>());
		Assert.False(probe.IsDisposed);

		token.Dispose();
		Assert.True(probe.IsDisposed);
	}

	[Fact]
	public void RegistrationsResolveByLifetime()
	{
		var registry = TestFramework.Factory.CreateOverlayRegistry();
		var factory = registry.Factory;
		registry.Register<IComparer<string>>().AsSingletonOf(StringComparer.Ordinal);
		registry.Register<IProbe>().AsSingletonOf<Probe>();
		registry.Register<ICollection<string>>().AsTransientOf<List<string>>();
		registry.Register<IList<string>>().AsScopedOf<List<string>>();
		registry.RegisterGeneric(typeof(ISet<>)).AsTransient(typeof(HashSet<>));

		Assert.Same(StringComparer.Ordinal, factory.GetInstanceOf<IComparer<string>>());
		Assert.Same(factory.GetInstanceOf<IProbe>(), factory.GetInstanceProviderOf<IProbe>().GetInstanceOf<IProbe>());
		// A transient registration yields a new list per request, whether asked through
		// CreateInstanceOf or the instance factory.
		Assert.NotSame(factory.CreateInstanceOf<ICollection<string>>(), factory.GetInstanceFactoryOf<ICollection<string>>().CreateInstance());
		Assert.IsType<HashSet<int>>(factory.CreateInstanceOf<ISet<int>>());
		registry.RegisterGeneric(typeof(Box<>)).AsTransient(typeof(Box<>));
		// The open route maps IBoxRoute<int> to Box<int>, which the open Box<> registration
		// creates transiently; IBox<string> is routed to a closed type instead.
		registry.RegisterGeneric(typeof(IBoxRoute<>)).AsRouteTo(typeof(Box<>), eCoreIOCRouteMode.Transient);
		registry.Register<IBox<string>>().AsRouteTo<Box<string>>();
		Assert.IsType<Box<int>>(factory.GetInstanceFactoryOf<IBoxRoute<int>>().CreateInstance());
		Assert.IsType<Box<string>>(factory.GetInstanceFactoryOf<IBox<string>>().CreateInstance());
		// Registrations made on the overlay are not visible through the base factory.
		Assert.False(TestFramework.Factory.CanGetInstanceOf<IProbe>());

		using var scope1 = factory.CreateScope();
		using var scope2 = factory.CreateScope();
		var scoped = scope1.Instance.GetInstanceOf<IList<string>>();
		Assert.Same(scoped, scope1.Instance.GetInstanceOf<IList<string>>());
		// A scoped registration yields one instance per scope, reused within that scope and
		// distinct across scopes.
		Assert.NotSame(scoped, scope2.Instance.GetInstanceOf<IList<string>>());
	}

	[Fact]
	public void IocErrorPaths()
	{
		var registry = TestFramework.Factory.CreateOverlayRegistry();
		registry.Register<IProbe>().AsSingletonOf<Probe>();
		registry.Register<IList<string>>().AsScopedOf<List<string>>();

		// The message comes from the embedded CoreErrorMessages resource.
		var unknown = Assert.Throws<CoreUnknownTypeException>(() => registry.Factory.GetInstanceOf<IProbeRoute>());
		Assert.Contains("is unknown at this time", unknown.Message);
		// The nested generic type appears quoted and in C# form, with its type arguments and the
		// dot before KeyCollection.
		Assert.Contains("\"System.Collections.Generic.Dictionary<int, string>.KeyCollection\"", Assert.Throws<CoreUnknownTypeException>(() => registry.Factory.GetInstanceOf<Dictionary<int, string>.KeyCollection>()).Message);
		Assert.Throws<CoreIOCTypeIsRegisteredAsSingletonException>(() => registry.Register<IProbe>().AsTransientOf<Probe>());
		// IProbe is already registered, so TryRegister returns null rather than throwing.
		Assert.Null(registry.TryRegister<IProbe>());
		// A scoped registration cannot be resolved from the root factory; it needs a scope.
		Assert.Throws<CoreIOCTypeIsRegisteredAsScopedException>(() => registry.Factory.GetInstanceOf<IList<string>>());
		// Only IProbe was registered, not Probe itself, so routing to Probe fails.
		Assert.Throws<CoreUnknownTypeException>(() => registry.Register<IProbeRoute>().AsRouteTo<Probe>());

		using var scope = registry.Factory.CreateScope();
		Assert.Throws<CoreMemberAccessNotSupportedException>(() => scope.Instance.CreateScope());
	}

	[Fact]
	public void OwnerTokensCallBackOnce()
	{
		var tokenFactory = TestFramework.Factory.GetInstanceOf<ICoreOwnerTokenFactory>();
		var calls = new List<string>();

		var relay = tokenFactory.RelayToken.Call(() => calls.Add("relay")).Create();
		var key = tokenFactory.RelayToken.WithKey("key").Call(k => calls.Add(k)).Create();
		var instance = tokenFactory.RelayToken.WithInstance("instance").Call(i => calls.Add(i)).Create();
		var slim = tokenFactory.Slim.RelayToken.WithKeyAndInstance("slim", 1).Call((k, i) => calls.Add(k + i)).Create();

		Assert.Equal("instance", instance.Instance);
		// Each token is disposed twice, yet the list shows one entry per token in first-dispose
		// order. The slim token passes key and instance, giving "slim" + 1 = "slim1".
		foreach (var token in new ICoreOwnerToken[] { relay, key, instance, slim, relay, key, instance, slim })
			token.Dispose();

		Assert.Equal(["relay", "key", "instance", "slim1"], calls);
	}

	[Fact]
	public void InstancePoolsReuseUpToCapacity()
	{
		var pool = TestFramework.Factory.GetInstanceOf<ICoreInstancePoolFactory>()
			.CreateInstancePool<List<int>>(maxCapacity: 1, cleanup: list => list.Clear());
		var first = pool.GetInstance();
		var second = pool.GetInstance();
		first.Add(1);

		Assert.True(pool.Recycle(first));
		Assert.False(pool.Recycle(second));
		var reused = pool.GetInstance();
		Assert.Same(first, reused);
		Assert.Empty(reused);

		var streamPool = TestFramework.Factory.GetInstanceOf<ICoreHelperStreamInstancePool>();
		var stream = streamPool.GetInstance();
		stream.WriteByte(1);
		streamPool.Recycle(stream);
		// The stream had one byte written and is expected back from the pool with length 0.
		Assert.Equal(0, streamPool.GetInstance().Length);
	}

	[Fact]
	public void StartupWithHostBuilderSetsTheHost()
	{
		var bootstrapper = new CoreBootstrapper();
		bootstrapper.ModuleRegistry.RegisterModule<BootstrapperModules.CoreFrameworkBootstrapperModule>();
		var registry = new CoreIOCRegistry();

		var hostToken = bootstrapper.Startup()
			.Register(registry, Host.CreateApplicationBuilder())
			.Init(builder => builder.Build(), host => registry.Factory);
		var hostProvider = registry.Factory.GetInstanceOf<ICoreBootstrapperHostProvider>();

		Assert.Same(hostToken.Instance, hostProvider.Host);
		hostToken.Dispose();
		Assert.Null(hostProvider.Host);
	}
}
