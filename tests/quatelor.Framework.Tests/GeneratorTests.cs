/*
 * Compiles a small sample source in memory with Roslyn, runs CoreCodeGenerator over it, and checks
 * the members it adds to the partial classes. Generate builds the references from the runtime's
 * trusted platform assemblies plus the assemblies holding the attribute and CoreLoggerBase. It
 * returns the compilation with the generated trees added. The test inspects the generated types
 * through the symbol model, then emits and loads the assembly and constructs one of those types by
 * reflection.
 */
using System.Reflection;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using quatelor.Framework.Attributes;
using quatelor.Framework.CodeAnalysis;
using quatelor.Framework.Components;
using Xunit;

namespace quatelor.Framework.Tests;

public class GeneratorTests
{
	/// <summary>
	/// Three partial classes are generator targets: a logger for IJobLogger and two injectors. The
	/// second injector's interface also declares an indexer, and that class lists the interface
	/// itself.
	/// </summary>
	private const string Source = """
		using quatelor.Framework.Attributes;
		using quatelor.Framework.Components;

		#nullable enable
		namespace Sample
		{
			public interface IJobLogger { ICoreLoggingEvent Started { get; } }

			[CoreGenerateLogger(DeclarationType = typeof(IJobLogger), ProductName = "Sample", ProductCode = 7)]
			public partial class JobLogger { }

			public interface IClock { }

			public interface IJobServices { IClock Clock { get; } }

			[CoreGenerateInjector(DeclarationType = typeof(IJobServices))]
			public partial class JobServices
			{
				private readonly string _name;
			}

			public sealed class Clock : IClock { }

			public interface IJobLookup : IJobServices { IClock this[int index] { get; } }

			[CoreGenerateInjector(DeclarationType = typeof(IJobLookup))]
			public partial class ListedServices : IJobLookup
			{
				private readonly string? _note;

				public IClock this[int index] => Clock;
			}
		}
		""";

	private static Compilation Generate()
	{
		// TRUSTED_PLATFORM_ASSEMBLIES holds the runtime's framework assembly paths joined by the
		// platform path separator; without them the sample could not bind even the System types.
		var platform = ((string)AppContext.GetData("TRUSTED_PLATFORM_ASSEMBLIES")!).Split(Path.PathSeparator);
		var references = platform.Append(typeof(CoreGenerateLoggerAttribute).Assembly.Location)
		                         .Append(typeof(CoreLoggerBase).Assembly.Location)
		                         .Select(x => MetadataReference.CreateFromFile(x));
		var compilation = CSharpCompilation.Create("Sample", [CSharpSyntaxTree.ParseText(Source)], references,
		                                           new CSharpCompilationOptions(OutputKind.DynamicallyLinkedLibrary));
		// The generator's own diagnostics are discarded here; errors are checked later on the
		// updated compilation.
		CSharpGeneratorDriver.Create(new CoreCodeGenerator()).RunGeneratorsAndUpdateCompilation(compilation, out var output, out _);
		return output;
	}

	[Fact]
	public void GeneratesLoggerAndInjectorMembersThatCompile()
	{
		var output = Generate();

		Assert.Empty(output.GetDiagnostics().Where(x => x.Severity == DiagnosticSeverity.Error));

		var logger = output.GetTypeByMetadataName("Sample.JobLogger")!;
		Assert.Equal(typeof(CoreLoggerBase).FullName, logger.BaseType!.ToDisplayString());
		Assert.Contains(logger.Interfaces, x => x.Name == "IJobLogger");
		Assert.Equal(["loggingContext"], logger.InstanceConstructors.Single().Parameters.Select(x => x.Name));
		Assert.Single(logger.GetMembers("Started"));
		Assert.Single(logger.GetMembers("GetProductName"));
		Assert.Single(logger.GetMembers("GetProductCode"));

		var services = output.GetTypeByMetadataName("Sample.JobServices")!;
		Assert.Contains(services.Interfaces, x => x.Name == "IJobServices");
		// The expected names put the interface property Clock before the field _name, with the
		// field's leading underscore dropped.
		Assert.Equal(["clock", "name"], services.InstanceConstructors.Single().Parameters.Select(x => x.Name));
		Assert.Single(services.GetMembers("Clock"));

		// A class that lists its interface itself still gets the constructor; a nullable field
		// takes null, and the interface's indexer is no constructor parameter.
		var listed = output.GetTypeByMetadataName("Sample.ListedServices")!;
		Assert.Equal(["clock", "note"], listed.InstanceConstructors.Single().Parameters.Select(x => x.Name));
		using var stream = new MemoryStream();
		Assert.True(output.Emit(stream).Success);
		var assembly = Assembly.Load(stream.ToArray());
		var clock = Activator.CreateInstance(assembly.GetType("Sample.Clock")!);
		// The arguments clock and null fill the clock and note parameters, and reading Clock back
		// returns that same instance.
		var created = Activator.CreateInstance(assembly.GetType("Sample.ListedServices")!, clock, null);
		Assert.Same(clock, created!.GetType().GetProperty("Clock")!.GetValue(created));
	}
}
