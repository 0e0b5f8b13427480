/*
 * Serves as the abstract base for generators that emit one method member: subclasses supply
 * MemberName and CreateSyntax, and call DeclareMethod to wrap a return type and body into a
 * parameterless method marked as generated code.
 */
using System.Collections.Generic;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.CSharp.Syntax;
using quatelor.Framework.Helpers;
using static Microsoft.CodeAnalysis.CSharp.SyntaxFactory;

namespace quatelor.Framework.Models
{
    /// <summary>
    /// Implements <see cref="ICoreGenerateMethodDeclaration"/>.
    /// </summary>
    internal abstract class CoreGenerateMethodDeclaration :
        ICoreGenerateMethodDeclaration
    {
        #region ICoreGenerateMemberDeclaration implementation

        /// <inheritdoc/>
        public abstract string MemberName { get; }

        #endregion
        #region CoreGenerateMethodDeclaration protected implementation

        /// <inheritdoc/>
        public abstract IEnumerable<MemberDeclarationSyntax> CreateSyntax();

        /// <summary>
        /// Declares the parameterless method <see cref="MemberName"/> as an override of the base class method.
        /// </summary>
        protected MethodDeclarationSyntax DeclareMethod(TypeSyntax returnType, BlockSyntax body)
        {
            // The method is declared protected override, so the generated class's base must have a
            // matching virtual or abstract method; for GetProductCode it must return int?, or the
            // output will not compile.
            return MethodDeclaration(returnType, this.MemberName)
                .WithAttributeLists(CoreSyntaxFactory.CreateAttributesList(CoreSyntaxFactory.CreateGeneratedCodeAttribute()))
                .WithModifiers(CoreSyntaxFactory.CreateModifiers(SyntaxKind.ProtectedKeyword, SyntaxKind.OverrideKeyword))
                .WithBody(body);
        }

        #endregion
    }
}
