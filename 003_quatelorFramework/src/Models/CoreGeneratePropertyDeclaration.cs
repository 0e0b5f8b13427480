using System.Collections.Generic;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp.Syntax;
using static Microsoft.CodeAnalysis.CSharp.SyntaxFactory;

namespace quatelor.Framework.Models
{
    /// <summary>
    /// Implements <see cref="ICoreGeneratePropertyDeclaration"/> as an abstract class template
    /// for concrete class implementations of property declarations.
    /// </summary>
    internal abstract class CoreGeneratePropertyDeclaration :
        ICoreGeneratePropertyDeclaration
    {
        #region ICoreGeneratePropertyDeclaration implementation

        /// <include file='CodeGeneratorObjectsProlog.deliverable.xml' path='members/member[@id="P:quatelor.Framework.Models.CoreGeneratePropertyDeclaration.Property"]/*' />
        public IPropertySymbol Property { get; set; }

        /// <include file='CodeGeneratorObjectsProlog.deliverable.xml' path='members/member[@id="P:quatelor.Framework.Models.CoreGeneratePropertyDeclaration.PropertyName"]/*' />
        public string PropertyName { get; set; }

        /// <include file='CodeGeneratorObjectsProlog.deliverable.xml' path='members/member[@id="P:quatelor.Framework.Models.CoreGeneratePropertyDeclaration.PropertyType"]/*' />
        public ITypeSymbol PropertyType { get; set; }

        /// <include file='CodeGeneratorObjectsProlog.deliverable.xml' path='members/member[@id="P:quatelor.Framework.Models.CoreGeneratePropertyDeclaration.DeclarationType"]/*' />
        public ITypeSymbol DeclarationType { get; set; }

        #endregion
        #region ICoreGenerateMemberDeclaration implementation

        /// <inheritdoc/>
        string ICoreGenerateMemberDeclaration.MemberName => this.PropertyName;

        /// <inheritdoc/>
        ITypeSymbol ICoreGeneratePropoertyOrFieldMemberDeclaration.MemberType => this.PropertyType;

        #endregion
        #region CoreGeneratePropertyDeclaration protected implementation

        ///<inheritdoc/>
        public abstract IEnumerable<MemberDeclarationSyntax> CreateSyntax();

        #endregion
    }
}
