using System.Collections.Generic;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp.Syntax;

namespace quatelor.Framework.Models
{
    /// <summary>
    /// Implements <see cref="ICoreGenerateFieldDeclaration"/> as base class for
    /// concrete implementations of field declarations.
    /// </summary>
    internal abstract class CoreGenerateFieldDeclaration :
        ICoreGenerateFieldDeclaration
    {
        #region ICoreGenerateFieldDeclaration implementation

        /// <inheritdoc/>
        public IFieldSymbol Field { get; set; }

        /// <inheritdoc/>
        public string FieldName { get; set; }

        /// <inheritdoc/>
        public ITypeSymbol FieldType { get; set; }

        /// <inheritdoc/>
        public ITypeSymbol DeclarationType { get; set; }

        #endregion
        #region ICoreGenerateMemberDeclaration implementation

        /// <inheritdoc/>
        string ICoreGenerateMemberDeclaration.MemberName => this.FieldName;

        /// <inheritdoc/>
        ITypeSymbol ICoreGeneratePropoertyOrFieldMemberDeclaration.MemberType => this.FieldType;

        #endregion
        #region CoreGenerateFieldDeclaration protected implementation

        ///<inheritdoc/>
        public abstract IEnumerable<MemberDeclarationSyntax> CreateSyntax();

        #endregion
    }
}
