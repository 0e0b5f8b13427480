/*
 * Generates the injector property of a class. It starts from the property that DeclareProperty
 * builds, then returns either that declaration or a fallback that is built in full. In the
 * fallback, the getter fetches the value from a provider member through a generic Get call, and
 * the setter stores the incoming value in that member. The provider member's name is derived from
 * the property name. CreateSyntax yields exactly one member for each injector property.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.CSharp.Syntax;
using static Microsoft.CodeAnalysis.CSharp.SyntaxFactory;

namespace quatelor.Framework.Models
{
    /// <summary>
    /// Implements <see cref="ICoreGenerateInjectorPropertyDeclaration"/>.
    /// </summary>
    internal sealed class CoreGenerateInjectorPropertyDeclaration :
        CoreGeneratePropertyDeclaration,
        ICoreGenerateInjectorPropertyDeclaration
    {
        /// <inheritdoc />
        public override IEnumerable<MemberDeclarationSyntax> CreateSyntax()
        {
            // With no getter expression, DeclareProperty gives an auto-property getter, and with
            // hasSetter true it adds a setter that is private unless the analyzed Property already
            // has a setter; the declaration is public and carries the generated-code attribute.
            // The TypeSyntax in the second tuple slot is not needed here, because the fallback
            // calls PropertyType.ToTypeSyntax() again.
            var (memberBase, _) = this.DeclareProperty(
                getterExpressionSyntax: default,
                hasSetter: true
            );
            // The provider member name is read both by the fallback getter, as in return
            // xProvider.Get<T>();, and by its setter, as xProvider = value;. For example, a
            // property named Cache gives "CacheProvider" before ToCamelCase is applied. The setter
            // keeps any set accessor already in memberBase, and builds a private one only when
            // there is none.
            var memberSetterParameterName = $"{this.PropertyName}Provider".ToCamelCase();
            // When the declared property already exists, it is yielded unchanged. Only when it is
            // missing is a public property synthesized with a public getter that calls Get<T>()
            // on the provider and a private setter.
            yield return (
                memberBase as PropertyDeclarationSyntax ?? PropertyDeclaration(
                    attributeLists: List<AttributeListSyntax>(),
                    modifiers: TokenList(
                        Token(SyntaxKind.PublicKeyword)
                    ),
                    type: this.PropertyType.ToTypeSyntax(),
                    explicitInterfaceSpecifier: default,
                    identifier: Identifier(this.PropertyName),
                    accessorList: AccessorList(
                        accessors: List<AccessorDeclarationSyntax>(
                            nodes: new AccessorDeclarationSyntax[]
                            {
                                AccessorDeclaration(
                                    kind: SyntaxKind.GetAccessorDeclaration,
                                    body: Block(
                                        statements: List(
                                            new StatementSyntax[]
                                            {
                                                ReturnStatement(
                                                    returnKeyword: Token(SyntaxKind.ReturnKeyword),
                                                    expression: InvocationExpression(
                                                        expression: MemberAccessExpression(
                                                            kind: SyntaxKind.SimpleMemberAccessExpression,
                                                            expression: IdentifierName(memberSetterParameterName),
                                                            operatorToken: Token(SyntaxKind.DotToken),
                                                            name: GenericName(
                                                                identifier: Identifier(nameof(ICoreInjectableSingleton<object>.Get)),
                                                                typeArgumentList: TypeArgumentList(
                                                                    arguments: SingletonSeparatedList(this.PropertyType.ToTypeSyntax())
                                                                )
                                                            )
                                                        ),
                                                        argumentList: ArgumentList()
                                                    ),
                                                    semicolonToken: Token(SyntaxKind.SemicolonToken)
                                                ),
                                            }
                                        ),
                                        openBraceToken: Token(SyntaxKind.OpenBraceToken),
                                        closeBraceToken: Token(SyntaxKind.CloseBraceToken)
                                    ),
                                    attributeLists: List<AttributeListSyntax>(),
                                    modifiers: TokenList(),
                                    keyword: Token(SyntaxKind.GetKeyword),
                                    semicolonToken: default
                                ),
                                (memberBase as PropertyDeclarationSyntax)?.AccessorList?.Accessors.FirstOrDefault(
                                    x => x.Keyword.IsKind(SyntaxKind.SetKeyword)
                                ) ?? AccessorDeclaration(
                                    kind: SyntaxKind.SetAccessorDeclaration,
                                    body: Block(
                                        statements: List(
                                            new StatementSyntax[]
                                            {
                                                ExpressionStatement(
                                                    expression: AssignmentExpression(
                                                        kind: SyntaxKind.SimpleAssignmentExpression,
                                                        left: IdentifierName(memberSetterParameterName),
                                                        operatorToken: Token(SyntaxKind.EqualsToken),
                                                        right: IdentifierName("value")
                                                    ),
                                                    semicolonToken: Token(SyntaxKind.SemicolonToken)
                                                ),
                                            }
                                        ),
                                        openBraceToken: Token(SyntaxKind.OpenBraceToken),
                                        closeBraceToken: Token(SyntaxKind.CloseBraceToken)
                                    ),
                                    attributeLists: List<AttributeListSyntax>(),
                                    modifiers: TokenList(
                                        Token(SyntaxKind.PrivateKeyword)
                                    ),
                                    keyword: Token(SyntaxKind.SetKeyword),
                                    semicolonToken: default
                                ),
                            }
                        ),
                        openBraceToken: Token(SyntaxKind.OpenBraceToken),
                        closeBraceToken: Token(SyntaxKind.CloseBraceToken)
                    ),
                    expressionBody: default,
                    initializer: default,
                    semicolonToken: default
                )
            );
        }
    }
}
