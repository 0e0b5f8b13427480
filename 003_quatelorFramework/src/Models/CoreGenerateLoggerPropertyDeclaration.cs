using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.CSharp.Syntax;
using quatelor.Framework.Attributes;
using static Microsoft.CodeAnalysis.CSharp.SyntaxFactory;

namespace quatelor.Framework.Models
{
    /// <summary>
    /// Implements <see cref="ICoreGenerateLoggerPropertyDeclaration"/>.
    /// </summary>
    internal sealed class CoreGenerateLoggerPropertyDeclaration :
        CoreGeneratePropertyDeclaration,
        ICoreGenerateLoggerPropertyDeclaration
    {
        /// <inheritdoc />
        public override IEnumerable<MemberDeclarationSyntax> CreateSyntax()
        {
            var (memberBase, _) = this.DeclareProperty(
                getterExpressionSyntax: default,
                hasSetter: false
            );

            // The initializer expression comes from the logger singleton attribute. It receives
            // PropertyName as productCode and PropertyType as the element type.
            var propertyType = SingletonTypeAttribute<CoreGenerateLoggerAttribute>.Instance.CreateTypeSyntax(
                productCode: this.PropertyName,
                elementType: this.PropertyType
            );
            // The generated field name is the property name with a leading underscore,
            // camel-cased, for example Logger gives _logger.
            var propertyName = $"_{this.PropertyName}".ToCamelCase();
            // Leading trivia of the original member is carried onto the private keyword so spacing
            // is kept. DocumentationCommentExteriorTrivia is dropped so the field does not repeat
            // the property's doc markers.
            var leadingTrivia = TriviaList(
                memberBase.GetLeadingTrivia().Where(
                    x => !x.IsKind(SyntaxKind.DocumentationCommentExteriorTrivia)
                )
            );
            var trailingTrivia = memberBase.GetTrailingTrivia();

            // A private static field replaces the property, and its trailing trivia is moved onto
            // the semicolon so the following line layout stays intact.
            yield return FieldDeclaration(
                attributeLists: List<AttributeListSyntax>(),
                modifiers: TokenList(
                    Token(
                        leading: leadingTrivia,
                        SyntaxKind.PrivateKeyword,
                        trailing: TriviaList()
                    ),
                    Token(
                        leading: TriviaList(),
                        SyntaxKind.StaticKeyword,
                        trailing: TriviaList()
                    )
                ),
                declaration: PropertyType.ToVariableDeclarationSyntax(
                    variables: new Func<VariableDeclaratorSyntax>(
                        () => VariableDeclarator(
                            identifier: Identifier(propertyName),
                            argumentList: default,
                            initializer: EqualsValueClause(
                                value: propertyType
                            )
                        )
                    )
                ),
                semicolonToken: Token(
                    leading: TriviaList(),
                    SyntaxKind.SemicolonToken,
                    trailing: trailingTrivia
                )
            );
        }
    }
}
