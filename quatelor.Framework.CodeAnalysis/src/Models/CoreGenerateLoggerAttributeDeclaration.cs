using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp.Syntax;

namespace quatelor.Framework.Models
{
    /// <summary>
    /// Implements <see cref="ICoreGenerateLoggerAttributeDeclaration"/>.
    /// </summary>
    internal sealed class CoreGenerateLoggerAttributeDeclaration :
        CoreGeneratorDeclaration,
        ICoreGenerateLoggerAttributeDeclaration
    {
        /// <inheritdoc />
        public INamedTypeSymbol DeclarationType { get; set; }

        /// <inheritdoc />
        public INamedTypeSymbol BaseType { get; set; }

        /// <inheritdoc />
        public string ProductName { get; set; }

        /// <inheritdoc />
        public int? ProductCode { get; set; }
    }
}
