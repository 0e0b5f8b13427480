/*
 * Splits one generator state into up to three partial declarations of the same class: a header
 * part with the base list and constructors, a properties part, and a methods part. Each part
 * starts from CreateClassDeclaration, which gives only the class name and the partial modifier.
 * Each part is wrapped in the class's namespace, rendered to text and added to the context under
 * its own label. A part is added only when it ends up with content, so a state can produce zero to
 * three sources. The state is only read here.
 */
using System.Linq;
using quatelor.Framework.Helpers;
using quatelor.Framework.Models;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.CSharp.Syntax;
using static Microsoft.CodeAnalysis.CSharp.SyntaxFactory;

namespace quatelor.Framework.Components;

/// <summary>
///   Represents a code generator that generates the source output.
/// </summary>
internal sealed partial class CoreSourceOutputGenerator : ICoreSourceOutputGenerator
{
    /// <summary>
    ///   Creates the class declaration syntax.
    /// </summary>
    private static ClassDeclarationSyntax CreateClassDeclaration
    (
        INamedTypeSymbol classType
    ) =>
        ClassDeclaration(classType.Name)
            .WithModifiers(
                TokenList(
                    Token(
                        SyntaxKind.PartialKeyword)));

    /// <summary>
    ///   Generates the source output.
    /// </summary>
    /// <param name="context">
    ///   The source output context.
    /// </param>
    /// <param name="state">
    ///   The code generator state.
    /// </param>
    public void GenerateSourceOutput
    (
        SourceProductionContext context,
        ICoreCodeGeneratorState state
    )
    {
        // quick check; if the main type is null, do nothing.
        if (state.ClassType is null)
        {
            // A state with no class type produces no source at all.
            return;
        }

        // header class (with base list and constructors only).
        if (state.BaseType is not null ||
            state.ToImplementInterfaces.Count is not 0 ||
            state.ConstructorParameterDeclarations.Count is not 0)
        {
            // The block is entered if any of base type, interfaces or constructor parameter
            // declarations is set, but the emit check below decides whether a source is actually
            // added.
            var baseClassDeclaration = CreateClassDeclaration(state.ClassType);

            if (state.BaseType is not null)
            {
                baseClassDeclaration =
                    baseClassDeclaration.AddBaseListTypes(state.BaseType);
            }

            if (state.ToImplementInterfaces.Count is not 0)
            {
                // Interfaces are appended after the base type, so the base type stays first in the
                // base list.
                baseClassDeclaration =
                    baseClassDeclaration.AddBaseListTypes(
                        state.ToImplementInterfaces.ToArray<BaseTypeSyntax>());
            }

            // ToArray evaluates CreateConstructors once, so the length check and List below use
            // the same members; it may return none even when parameter declarations exist.
            var constructorMembers =
                CreateConstructors(state, state.ClassType)
                    .ToArray();

            // Without constructors the member list stays empty, which the emit check below relies
            // on.
            if (constructorMembers.Length is not 0)
            {
                baseClassDeclaration =
                    baseClassDeclaration.WithMembers(
                        List(constructorMembers));
            }

            // The header file is emitted when a base list or at least one constructor exists.
            if ((baseClassDeclaration.BaseList is not null &&
                 baseClassDeclaration.BaseList.Types.Count is not 0) ||
                baseClassDeclaration.Members.Count is not 0)
            {
                var baseClassSource =
                    CoreSourceOutputGeneratorHelpers
                        .GenerateCode(
                            CoreSourceOutputGeneratorHelpers
                                .WithNamespace(baseClassDeclaration, state.ClassType));

                // Each part passes its own label ("Header", "Properties", "Methods") with the same
                // class type, so the three parts of one class are added separately.
                CoreSourceOutputGeneratorHelpers
                    .AppendAsSource(
                        baseClassSource,
                        context,
                        state.ClassType,
                        "Header");
            }
        }

        // properties class (properties only).
        if (state.PropertyDeclarations.Count is not 0)
        {
            var propertiesClassDeclaration = CreateClassDeclaration(state.ClassType);

            // SelectMany flattens the members of every declaration; for example, declarations
            // yielding one and two members give three properties.
            var propertyMembers =
                state.PropertyDeclarations
                     .SelectMany(x => x.CreateSyntax());

            propertiesClassDeclaration =
                propertiesClassDeclaration.WithMembers(
                    List(propertyMembers));

            // Declarations can yield no members, so a non-empty declaration list can still end
            // with an empty class; that case adds no source.
            if (propertiesClassDeclaration.Members.Count is not 0)
            {
                var propertiesClassSource =
                    CoreSourceOutputGeneratorHelpers
                        .GenerateCode(
                            CoreSourceOutputGeneratorHelpers
                                .WithNamespace(propertiesClassDeclaration, state.ClassType));

                CoreSourceOutputGeneratorHelpers
                    .AppendAsSource(
                        propertiesClassSource,
                        context,
                        state.ClassType,
                        "Properties");
            }
        }

        // method class (methods only).
        if (state.MethodDeclarations.Count is not 0)
        {
            var methodsClassDeclaration = CreateClassDeclaration(state.ClassType);

            // Method members are flattened in declaration order, the same way as properties.
            var methodMembers =
                state.MethodDeclarations
                     .SelectMany(x => x.CreateSyntax());

            methodsClassDeclaration =
                methodsClassDeclaration.WithMembers(
                    List(methodMembers));

            // As with properties, an empty result adds no "Methods" source.
            if (methodsClassDeclaration.Members.Count is not 0)
            {
                var methodsClassSource =
                    CoreSourceOutputGeneratorHelpers
                        .GenerateCode(
                            CoreSourceOutputGeneratorHelpers
                                .WithNamespace(methodsClassDeclaration, state.ClassType));

                CoreSourceOutputGeneratorHelpers
                    .AppendAsSource(
                        methodsClassSource,
                        context,
                        state.ClassType,
                        "Methods");
            }
        }
    }
}
