using quatelor.Framework.BootstrapperModules;
using quatelor.Framework.Components;
using quatelor.Framework.Example;

// The start: the bootstrapper registers every core module into the framework's IOC container.
var bootstrapper = new CoreBootstrapper();
bootstrapper.ModuleRegistry.RegisterModule<CoreFrameworkBootstrapperModule>();

var registry = new CoreIOCRegistry();
using (bootstrapper.Startup(registry))
{
    var factory = registry.Factory;
    Console.WriteLine($"started: {factory.GetInstanceOf<ICoreBootstrapperHostProvider>().GetType().Name}");

    IocJobs.Run(factory);
    CollectionsJobs.Run(factory);
    EventsJobs.Run(factory);
    SerialJobs.Run(factory);
    ThreadingJobs.Run(factory);
    GeneratorJobs.Run(factory);
    DataJobs.Run(factory);
}

// The same start, with the host built from a host builder and kept by the host provider.
IocJobs.RunHost();
