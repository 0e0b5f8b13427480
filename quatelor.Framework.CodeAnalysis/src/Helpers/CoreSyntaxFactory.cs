/*
 * Static helpers that build Roslyn syntax pieces for emitted code: modifier lists, comment trivia,
 * attribute lists, and the DebuggerBrowsable, ExcludeFromCodeCoverage and GeneratedCode
 * attributes. Attribute names are written fully qualified from the CLR types, so generated files
 * need no using directives for them. The GeneratedCode attribute carries the name and version of
 * the assembly that contains CoreCodeGenerator, read once in the static constructor.
 */
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using quatelor.Framework.CodeAnalysis;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.CSharp.Syntax;

namespace quatelor.Framework.Helpers {
    internal static class CoreSyntaxFactory {
        #region Properties
        private static readonly string GeneratedCodeTool;
        private static readonly string GeneratedCodeVersion;
        #endregion

        #region Initialization
        /// <summary>
        /// Runs once, so every GeneratedCode attribute built afterwards reports the same tool name
        /// and the version as Version.ToString renders it.
        /// </summary>
        static CoreSyntaxFactory() {
            var coreSourceGeneratorAssemblyName =
                typeof(CoreCodeGenerator).Assembly.GetName();

            GeneratedCodeTool = coreSourceGeneratorAssemblyName.Name;
            GeneratedCodeVersion = coreSourceGeneratorAssemblyName.Version.ToString();
        }
        #endregion

        #region Methods
        internal static SyntaxTokenList CreateModifiers(params SyntaxKind[] kinds)
        {
            // Tokens keep the given order, so (PublicKeyword, StaticKeyword) yields public static;
            // passing no kinds gives an empty list.
            return SyntaxFactory.TokenList(kinds.Select(SyntaxFactory.Token));
        }

        internal static IEnumerable<SyntaxTrivia> CreateDocumentation(string text) {
            // Each line of text becomes one comment trivia verbatim, so lines must already carry
            // their /// markers. No end-of-line trivia is emitted between the lines, and an empty
            // string yields nothing.
            using var reader = new StringReader(text);
            for(var line = reader.ReadLine(); line != null; line = reader.ReadLine())
                yield return SyntaxFactory.Comment(line);
        }

        internal static SyntaxTrivia CreateInheritDoc()
        {
            return SyntaxFactory.Comment("/// <inheritdoc />");
        }

        internal static SyntaxList<AttributeListSyntax> CreateAttributesList(
            params AttributeSyntax[] attributes)
        {
            // Each attribute goes into its own list, so two attributes render as [A][B] rather
            // than [A, B].
            return SyntaxFactory.List(
                attributes.Select(SyntaxFactory.SingletonSeparatedList)
                          .Select(SyntaxFactory.AttributeList));
        }

        internal static AttributeSyntax CreateDebuggerBrowsableAttribute(DebuggerBrowsableState state)
        {
            // For Never this builds
            // System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never),
            // taking the enum member name from state.ToString().
            return SyntaxFactory.Attribute(
                SyntaxFactory.ParseName(typeof(DebuggerBrowsableAttribute).FullName!),
                SyntaxFactory.AttributeArgumentList(
                    SyntaxFactory.SingletonSeparatedList(
                        SyntaxFactory.AttributeArgument(
                            SyntaxFactory.MemberAccessExpression(
                                Microsoft.CodeAnalysis.CSharp.SyntaxKind.SimpleMemberAccessExpression,
                                SyntaxFactory.ParseName(typeof(DebuggerBrowsableState).FullName!),
                                SyntaxFactory.IdentifierName(state.ToString()))))));
        }

        internal static AttributeSyntax CreateExcludeFromCodeCoverageAttribute()
        {
            return SyntaxFactory.Attribute(
                SyntaxFactory.ParseName(typeof(ExcludeFromCodeCoverageAttribute).FullName!));
        }

        internal static AttributeSyntax CreateGeneratedCodeAttribute()
        {
            // Tool and version go in as positional string literals, in the order the
            // GeneratedCodeAttribute constructor takes them.
            var toolArg = SyntaxFactory.AttributeArgument(
                SyntaxFactory.LiteralExpression(
                    Microsoft.CodeAnalysis.CSharp.SyntaxKind.StringLiteralExpression,
                    SyntaxFactory.Literal(GeneratedCodeTool)));
            var versionArg = SyntaxFactory.AttributeArgument(
                SyntaxFactory.LiteralExpression(
                    Microsoft.CodeAnalysis.CSharp.SyntaxKind.StringLiteralExpression,
                    SyntaxFactory.Literal(GeneratedCodeVersion)));

            var attributeArgList = SyntaxFactory.AttributeArgumentList(
                SyntaxFactory.SeparatedList(new[] { toolArg, versionArg }));

            return SyntaxFactory.Attribute(
                SyntaxFactory.ParseName(typeof(GeneratedCodeAttribute).FullName!),
                attributeArgList);
        }
        #endregion
    }
}
