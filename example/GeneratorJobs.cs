using quatelor.Framework.Attributes;
using quatelor.Framework.Components;

// A block namespace: the generator takes partial classes that sit directly in one.
namespace quatelor.Framework.Example
{
	/// <summary>The logger events that the generator implements on <see cref="GeneratorJobsLogger"/>.</summary>
	public interface IGeneratorJobsLogger
	{
		ICoreLoggingEvent Started { get; }
	}

	[CoreGenerateLogger(DeclarationType = typeof(IGeneratorJobsLogger), ProductName = "Generator", ProductCode = 26)]
	public partial class GeneratorJobsLogger
	{
	}

	/// <summary>The services that the generated constructor of <see cref="GeneratorJobsServices"/> takes.</summary>
	public interface IGeneratorJobsServices
	{
		ICoreLoggingContext LoggingContext { get; }
	}

	[CoreGenerateInjector(DeclarationType = typeof(IGeneratorJobsServices))]
	public partial class GeneratorJobsServices
	{
	}

	internal static class GeneratorJobs
	{
		public static void Run(ICoreIOCFactory factory)
		{
			// The container builds the injector through its generated constructor; the logger gets
			// its generated base class, constructor, event property and product methods.
			var overlay = factory.CreateOverlayRegistry();
			overlay.Register<IGeneratorJobsServices>().AsTransientOf<GeneratorJobsServices>();
			var services = overlay.Factory.CreateInstanceOf<IGeneratorJobsServices>();
			var started = new GeneratorJobsLogger(services.LoggingContext).Started;
			Console.WriteLine($"generator: injected {services.LoggingContext.GetType().Name}; logger event {started.EventName} of product {started.Product.ProductName} ({started.Product.ProductCode})");
		}
	}
}
