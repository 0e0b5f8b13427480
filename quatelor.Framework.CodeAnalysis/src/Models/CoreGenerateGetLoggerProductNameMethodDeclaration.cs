/*
 * Emits a method named GetProductName whose body returns the configured ProductName as a string
 * literal, passing return type string and that one-statement body to the inherited DeclareMethod.
 */
using System.Collections.Generic;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.CSharp.Syntax;
using static Microsoft.CodeAnalysis.CSharp.SyntaxFactory;

namespace quatelor.Framework.Models
{
    internal sealed class CoreGenerateGetLoggerProductNameMethodDeclaration :
        CoreGenerateMethodDeclaration,
        ICoreGenerateGetLoggerProductNameMethodDeclaration
    {
        /// <summary>
        /// MemberName returns this constant, which names the generated method.
        /// </summary>
        internal const string MethodName = "GetProductName";

        /// <inheritdoc />
        public override string MemberName => MethodName;

        /// <inheritdoc />
        public string ProductName { get; set; }

        /// <inheritdoc />
        public override IEnumerable<MemberDeclarationSyntax> CreateSyntax()
        {
            // A null ProductName is emitted as "Unknown"; Literal quotes and escapes the text, so
            // quotes or backslashes in a name still give valid C#.
            yield return this.DeclareMethod(
                returnType: PredefinedType(Token(kind: SyntaxKind.StringKeyword)),
                body: Block(
                    List<StatementSyntax>(
                        new StatementSyntax[]
                        {
                            ReturnStatement(LiteralExpression(SyntaxKind.StringLiteralExpression, Literal(value: this.ProductName ?? "Unknown"))),
                        }
                    )
                )
            );
        }
    }
}
