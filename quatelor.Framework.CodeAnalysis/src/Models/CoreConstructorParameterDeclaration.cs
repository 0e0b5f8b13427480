using Microsoft.CodeAnalysis.CSharp.Syntax;

namespace quatelor.Framework.Models
{
    /// <summary>
    /// Implements <see cref="ICoreConstructorParameterDeclaration"/>.
    /// </summary>
    internal sealed class CoreConstructorParameterDeclaration : ICoreConstructorParameterDeclaration
    {
        /// <inheritdoc />
        public string ParameterName { get; set; }

        /// <inheritdoc />
        public TypeSyntax ParameterType { get; set; }

        /// <inheritdoc />
        public bool CheckForNull { get; set; }

        /// <inheritdoc />
        public ICoreGeneratePropoertyOrFieldMemberDeclaration InitializeMember { get; set; }

        /// <inheritdoc />
        public bool PassToBaseClass => this.BaseClassParameterOrdinalIndex.HasValue;

        /// <inheritdoc />
        public int? BaseClassParameterOrdinalIndex { get; set; }
    }
}
