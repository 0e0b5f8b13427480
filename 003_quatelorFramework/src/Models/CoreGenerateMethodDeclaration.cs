using System.Collections.Generic;
using Microsoft.CodeAnalysis.CSharp.Syntax;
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

        #endregion
    }
}
