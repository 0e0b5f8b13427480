using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp.Syntax;
using quatelor.Framework.Models;


namespace quatelor.Framework.Components;


/// <summary>
///   Represents a code generator declaration analyzer.</summary>
internal interface ICoreDeclarationAnalyzer
{
    /// <summary>
    ///   Updates the declared attributes of the code generator state.</summary>
    /// <param name="generatorState">
    ///   The <see cref="ICoreCodeGeneratorState"/> instance, representing the
    ///   current code generator state.</param>
    /// <param name="semanticModel">
    ///   The <see cref="SemanticModel"/> instance to use.</param>
    /// <param name="candidate">
    ///   The <see cref="ClassDeclarationSyntax"/> instance, representing the
    ///   class candidate to analyze.</param>
    /// <param name="cancellationToken">
    ///   The <see cref="CancellationToken"/> to observe during the operation.</param>
    void UpdateDeclaredAttributes(
        ICoreCodeGeneratorState generatorState,
        SemanticModel semanticModel,
        ClassDeclarationSyntax candidate,
        CancellationToken cancellationToken);

    /// <summary>
    ///   Enriches the code generator state with all necessary state information.</summary>
    /// <param name="generatorState">
    ///   The <see cref="ICoreCodeGeneratorState"/> instance, representing the
    ///   current code generator state.</param>
    /// <param name="syntaxContext">
    ///   The <see cref="GeneratorSyntaxContext"/> structure to use in the analysis.</param>
    /// <param name="candidate">
    ///   The <see cref="ClassDeclarationSyntax"/> instance, representing the
    ///   class candidate to analyze.</param>
    /// <param name="cancellationToken">
    ///   The <see cref="CancellationToken"/> to observe during the operation.</param>
    void EnrichGeneratorState(
        ICoreCodeGeneratorState generatorState,
        GeneratorSyntaxContext syntaxContext,
        ClassDeclarationSyntax candidate,
        CancellationToken cancellationToken);
}
