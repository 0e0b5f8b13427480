using System.Collections.Generic;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.CSharp.Syntax;
using quatelor.Framework.Helpers;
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

        /// <summary>
        /// Declares the public property <see cref="PropertyName"/>: its getter returns
        /// <paramref name="getterExpressionSyntax"/>, or is an auto-property getter when that is
        /// <see langword="null"/>; with <paramref name="hasSetter"/> it gets a setter, private unless
        /// <see cref="Property"/> has one.
        /// </summary>
        /// <returns>The property and its type.</returns>
        protected (MemberDeclarationSyntax declaration, TypeSyntax type) DeclareProperty(ExpressionSyntax? getterExpressionSyntax, bool hasSetter)
        {
            var type = this.PropertyType.ToTypeSyntax();
            var getter = getterExpressionSyntax is null
                ? AccessorDeclaration(SyntaxKind.GetAccessorDeclaration)
                : AccessorDeclaration(SyntaxKind.GetAccessorDeclaration).WithExpressionBody(ArrowExpressionClause(getterExpressionSyntax));
            var accessors = List(new[] { getter.WithSemicolonToken(Token(SyntaxKind.SemicolonToken)) });
            if (hasSetter)
            {
                var setter = AccessorDeclaration(SyntaxKind.SetAccessorDeclaration).WithSemicolonToken(Token(SyntaxKind.SemicolonToken));
                accessors = accessors.Add(this.Property?.SetMethod is null ? setter.WithModifiers(CoreSyntaxFactory.CreateModifiers(SyntaxKind.PrivateKeyword)) : setter);
            }

            var declaration = PropertyDeclaration(type, this.PropertyName)
                .WithAttributeLists(CoreSyntaxFactory.CreateAttributesList(CoreSyntaxFactory.CreateGeneratedCodeAttribute()))
                .WithModifiers(CoreSyntaxFactory.CreateModifiers(SyntaxKind.PublicKeyword))
                .WithAccessorList(AccessorList(accessors));
            return (declaration, type);
        }

        #endregion
    }
}
