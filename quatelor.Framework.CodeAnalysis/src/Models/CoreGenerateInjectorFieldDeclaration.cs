/*
 * Injector field declaration that adds no members to the generated class: CreateSyntax yields an
 * empty sequence while the inherited field data stays available to callers.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.CodeAnalysis.CSharp.Syntax;
using static Microsoft.CodeAnalysis.CSharp.SyntaxFactory;

namespace quatelor.Framework.Models
{
    /// <summary>
    /// Implements <see cref="ICoreGenerateInjectorFieldDeclaration"/>.
    /// </summary>
    internal sealed class CoreGenerateInjectorFieldDeclaration :
        CoreGenerateFieldDeclaration,
        ICoreGenerateInjectorFieldDeclaration
    {
        /// <inheritdoc />
        public override IEnumerable<MemberDeclarationSyntax> CreateSyntax()
        {
            // An empty sequence rather than null lets callers enumerate the result directly.
            return Enumerable.Empty<MemberDeclarationSyntax>();
        }
    }
}
