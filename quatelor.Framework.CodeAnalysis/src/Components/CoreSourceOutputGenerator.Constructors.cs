/*
 * Builds, with Roslyn's SyntaxFactory, the constructor of a generated class from the state's
 * constructor parameter declarations. The body first holds a null check for each parameter flagged
 * for one, then a member assignment for each parameter that names a member, each group in
 * declaration order. The parameter list keeps every declared parameter in declaration order. A
 * base initializer passes the parameters flagged for the base class, ordered by their base
 * ordinal. At most one member is yielded.
 */
using System.Collections.Generic;
using System.Linq;
using quatelor.Framework.Helpers;
using quatelor.Framework.Models;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.CSharp.Syntax;
using static Microsoft.CodeAnalysis.CSharp.SyntaxFactory;

namespace quatelor.Framework.Components;

internal sealed partial class CoreSourceOutputGenerator
{
    /// <summary>
    ///   Creates the public constructor that takes the declared constructor parameters, passes
    ///   those with a base class ordinal to the base constructor, checks the others for
    ///   <see langword="null"/> where asked and stores them in their members; nothing when no
    ///   parameter is declared.
    /// </summary>
    private static IEnumerable<MemberDeclarationSyntax> CreateConstructors
    (
        ICoreCodeGeneratorState state,
        INamedTypeSymbol        classType
    )
    {
        var parameters = state.ConstructorParameterDeclarations;
        // With no declared parameters nothing is emitted, so the generated part adds no
        // constructor at all.
        if (parameters.Count is 0)
        {
            yield break;
        }

        var statements = new List<StatementSyntax>();
        foreach (var parameter in parameters.Where(x => x.CheckForNull))
        {
            // Emits 'if (name is null) throw new
            // global::System.ArgumentNullException(nameof(name));'. The exception type is fully
            // qualified so the generated file needs no using directive.
            statements.Add(
                IfStatement(
                    IsPatternExpression(IdentifierName(parameter.ParameterName), ConstantPattern(LiteralExpression(SyntaxKind.NullLiteralExpression))),
                    ThrowStatement(
                        ObjectCreationExpression(ParseTypeName("global::System.ArgumentNullException"))
                            .WithArgumentList(ArgumentList(SingletonSeparatedList(Argument(ParseExpression($"nameof({parameter.ParameterName})"))))))));
        }

        // A parameter may be both null-checked and assigned. All checks come before any
        // assignment, so a null argument throws before any member is set.
        foreach (var parameter in parameters.Where(x => x.InitializeMember is not null))
        {
            // Emits 'this.Member = name;'. Qualifying with this keeps the assignment right even
            // when the parameter and member share a name.
            statements.Add(
                ExpressionStatement(
                    AssignmentExpression(
                        SyntaxKind.SimpleAssignmentExpression,
                        MemberAccessExpression(SyntaxKind.SimpleMemberAccessExpression, ThisExpression(), IdentifierName(parameter.InitializeMember!.MemberName)),
                        IdentifierName(parameter.ParameterName))));
        }

        var constructor =
            ConstructorDeclaration(classType.Name)
                .WithAttributeLists(CoreSyntaxFactory.CreateAttributesList(CoreSyntaxFactory.CreateGeneratedCodeAttribute()))
                .WithModifiers(CoreSyntaxFactory.CreateModifiers(SyntaxKind.PublicKeyword))
                .WithParameterList(
                    ParameterList(
                        SeparatedList(
                            parameters.Select(x => Parameter(Identifier(x.ParameterName)).WithType(x.ParameterType)))))
                .WithBody(Block(statements));

        // Base arguments follow BaseClassParameterOrdinalIndex, not declaration order. For
        // example, parameters declared as (logger with ordinal 1, context with ordinal 0) give
        // base(context, logger).
        var baseArguments = parameters.Where(x => x.PassToBaseClass)
                                      .OrderBy(x => x.BaseClassParameterOrdinalIndex)
                                      .Select(x => Argument(IdentifierName(x.ParameterName)))
                                      .ToArray();
        // With no flagged parameter no initializer is added, and the implicit parameterless base
        // call applies.
        if (baseArguments.Length is not 0)
        {
            constructor = constructor.WithInitializer(
                ConstructorInitializer(SyntaxKind.BaseConstructorInitializer, ArgumentList(SeparatedList(baseArguments))));
        }

        yield return constructor;
    }
}
