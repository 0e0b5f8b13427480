using Microsoft.CodeAnalysis;
using quatelor.Framework.Models;


namespace quatelor.Framework.Components;


/// <summary>
///   Represents a source output generator.</summary>
internal interface ICoreSourceOutputGenerator
{
    /// <summary>
    ///   Generates the source output.</summary>
    /// <param name="context">
    ///   The <see cref="SourceProductionContext"/> structure.</param>
    /// <param name="state">
    ///   The <see cref="ICoreCodeGeneratorState"/> instance, representing the
    ///   current code generator state.</param>
    void GenerateSourceOutput(SourceProductionContext context, ICoreCodeGeneratorState state);
}
