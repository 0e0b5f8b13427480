using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp.Syntax;

namespace quatelor.Framework.Models
{
    /// <summary>
    /// Implements <see cref="ICoreGenerateInjectorAttributeDeclaration"/>.
    /// </summary>
    internal sealed class CoreGenerateInjectorAttributeDeclaration :
        CoreGeneratorDeclaration,
        ICoreGenerateInjectorAttributeDeclaration
    {
        /// <inheritdoc />
        public INamedTypeSymbol DeclarationType { get; set; }
    }
}
