using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using quatelor.Framework.Components;
using quatelor.Framework.Helpers;
using quatelor.Framework.Models;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.CSharp.Syntax;

namespace quatelor.Framework.CodeAnalysis;

/// <summary>
///   Defines a code generator that uses incremental pipelines.
/// </summary>
[Generator(LanguageNames.CSharp)]
public sealed class CoreCodeGenerator : IIncrementalGenerator
{
    /// <summary>
    ///   Represents the minimum language version.
    /// </summary>
    private const LanguageVersion MinLanguageVersion = LanguageVersion.CSharp8;

    /// <summary>
    ///   Determines whether the given syntax node is of the syntactic predicates.
    /// </summary>
    /// <param name="syntaxNode">
    ///   The syntax node.
    /// </param>
    /// <param name="cancellationToken">
    ///   The cancellation token.
    /// </param>
    /// <exception cref="OperationCanceledException">
    ///   The operation was canceled.
    /// </exception>
    private static bool IsSyntacticPredicate
    (
        SyntaxNode        syntaxNode,
        CancellationToken cancellationToken
    ) =>
        syntaxNode is ClassDeclarationSyntax
                      {
                          // Only attributed classes are considered, which keeps the semantic step
                          // off plain classes.
                          AttributeLists.Count: > 0,

                          // must be a partial class declaration.
                          // non-partial class declaration is invalid of the generator.
                          Modifiers: {} classModifiers,

                          // because of incremental generator, nested declarations will not enroll in the code analysis.
                          Parent: NamespaceDeclarationSyntax
                                  {
                                      // The namespace must sit directly in the compilation unit,
                                      // so nested and file-scoped namespaces and nested classes
                                      // are rejected at the syntax stage.
                                      Parent: CompilationUnitSyntax
                                              {
                                                  Parent: null,
                                              },
                                  },
                      } &&
        syntaxNode.IsKind(SyntaxKind.ClassDeclaration) &&
        classModifiers.Any(SyntaxKind.PartialKeyword) &&
        !classModifiers.Any(SyntaxKind.StaticKeyword);

    /// <summary>
    ///   Transforms a syntax node into a code generator state.
    /// </summary>
    /// <param name="syntaxContext">
    ///   The syntax context.
    /// </param>
    /// <param name="cancellationToken">
    ///   The cancellation token.
    /// </param>
    /// <exception cref="OperationCanceledException">
    ///   The operation was canceled.
    /// </exception>
    private static ICoreOwnerToken<ICoreCodeGeneratorState> DetectGeneratorState
    (
        GeneratorSyntaxContext syntaxContext,
        CancellationToken      cancellationToken
    )
    {
        // get the context and a new state.
        var generatorContext = CoreCodeGeneratorContext.GetInstance();
        // The token owns the state; every path out of this method either returns it to the
        // pipeline or disposes it.
        var generatorStateToken = generatorContext.GetCodeGeneratorState();

        try
        {
            // check the language version.
            if (syntaxContext.SemanticModel.Compilation is not CSharpCompilation { LanguageVersion: >= MinLanguageVersion })
            {
                // An older language version still returns the empty state token, and the output
                // step then skips it because ClassType stays null.
                return generatorStateToken;
            }

            // The predicate guarantees the node is a ClassDeclarationSyntax, so the unchecked cast
            // relies on that filter.
            var classDeclarationSyntax = Unsafe.As<ClassDeclarationSyntax>(syntaxContext.Node);
            var classSymbol = syntaxContext.SemanticModel.GetDeclaredSymbol(classDeclarationSyntax, cancellationToken);
            if (classSymbol is null)
            {
                return generatorStateToken;
            }

            var state = generatorStateToken.Instance;

            // set the declared syntax instance.
            state.ClassType = classSymbol;

            // process type declaration syntax.
            var declarationAnalyzers = generatorContext.DeclarationAnalyzers.AsReadOnly();
            // All analyzers record their attributes first, so every analyzer sees the complete
            // attribute count before any enrichment begins.
            var n = declarationAnalyzers.Count;

            for (var i = 0; i < n; i++)
            {
                declarationAnalyzers[i]
                    .UpdateDeclaredAttributes(state, syntaxContext.SemanticModel, classDeclarationSyntax, cancellationToken);
            }

            // Without any recognised attribute the state keeps its class type but nothing further,
            // and the output step emits only what the empty collections allow, which is no file.
            if (state.DeclaredAttributeCount is 0)
            {
                return generatorStateToken;
            }

            for (var i = 0; i < n; i++)
            {
                declarationAnalyzers[i]
                    .EnrichGeneratorState(state, syntaxContext, classDeclarationSyntax, cancellationToken);
            }
        }
        catch
        {
            // On failure or cancellation the token is released before rethrowing, because the
            // pipeline never receives it to dispose.
            generatorStateToken.Dispose();
            throw;
        }

        // This keeps the shared context reachable until the state obtained from it has been fully
        // populated.
        GC.KeepAlive(generatorContext);

        return generatorStateToken;
    }

    /// <summary>
    ///   Generates source output from the code generator state.
    /// </summary>
    /// <param name="context">
    ///   The source production context.
    /// </param>
    /// <param name="stateToken">
    ///   The code generator state token.
    /// </param>
    private static void GenerateSourceOutput
    (
        SourceProductionContext                  context,
        ICoreOwnerToken<ICoreCodeGeneratorState> stateToken
    )
    {
        // deconstruct the token.
        using (CoreTokenFactoryExtensions.Deconstruct(stateToken, out var state))
        {
            // evaluate the expected output.
            var generatorContext = CoreCodeGeneratorContext.GetInstance();
            // Disposal of the token after this call depends on the using block, so the state must
            // not be kept beyond it.
            generatorContext.SourceOutputGenerator.GenerateSourceOutput(context, state);

            // keep alive the instance.
            GC.KeepAlive(generatorContext);
        }
    }

    /// <inheritdoc />
    public void Initialize(IncrementalGeneratorInitializationContext context)
    {
        // The predicate runs on syntax only, and the transform adds the semantic model for the
        // nodes that pass.
        var generatorStates =
            context.SyntaxProvider
                   .CreateSyntaxProvider(IsSyntacticPredicate, DetectGeneratorState);

        context.RegisterSourceOutput(generatorStates, GenerateSourceOutput);
    }
}
