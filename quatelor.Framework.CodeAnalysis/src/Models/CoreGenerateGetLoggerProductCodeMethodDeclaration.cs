/*
 * Emits a method named GetProductCode with return type int? whose body is a single return of the
 * configured ProductCode as a numeric literal, passing the return type and body to the inherited
 * DeclareMethod.
 */
using System.Collections.Generic;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.CSharp.Syntax;
using static Microsoft.CodeAnalysis.CSharp.SyntaxFactory;

namespace quatelor.Framework.Models
{
    /// <summary>
    /// Implements <see cref="ICoreGenerateGetLoggerProductCodeMethodDeclaration"/>.
    /// </summary>
    internal sealed class CoreGenerateGetLoggerProductCodeMethodDeclaration :
        CoreGenerateMethodDeclaration,
        ICoreGenerateGetLoggerProductCodeMethodDeclaration
    {
        /// <summary>
        /// MemberName returns this constant, which names the generated method.
        /// </summary>
        internal const string MethodName = "GetProductCode";

        /// <inheritdoc />
        public override string MemberName => MethodName;

        /// <inheritdoc />
        public int? ProductCode { get; set; }

        /// <inheritdoc />
        public override IEnumerable<MemberDeclarationSyntax> CreateSyntax()
        {
            // A null ProductCode is written as the literal 0, so the generated method returns a
            // number in every case: ProductCode 42 gives return 42; and null gives return 0;.
            yield return this.DeclareMethod(
                returnType: NullableType(PredefinedType(Token(kind: SyntaxKind.IntKeyword))),
                body: Block(
                    statements: List<StatementSyntax>(
                        new StatementSyntax[]
                        {
                            ReturnStatement(LiteralExpression(SyntaxKind.NumericLiteralExpression, Literal(value: this.ProductCode ?? 0))),
                        }
                    )
                )
            );
        }
    }
}
