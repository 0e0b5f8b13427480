using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.CSharp.Syntax;
using quatelor.Framework.Attributes;
using static Microsoft.CodeAnalysis.CSharp.SyntaxFactory;

namespace quatelor.Framework.Models
{
    /// <summary>
    /// Implements <see cref="ICoreGenerateLoggerPropertyDeclaration"/>.
    /// </summary>
    internal sealed class CoreGenerateLoggerPropertyDeclaration :
        CoreGeneratePropertyDeclaration,
        ICoreGenerateLoggerPropertyDeclaration
    {
        /// <inheritdoc />
        public override IEnumerable<MemberDeclarationSyntax> CreateSyntax()
        {
            // The getter asks the logger base for the event of this property: GetEvent takes the
            // event name from its calling member, the property.
            var (memberBase, _) = this.DeclareProperty(
                getterExpressionSyntax: InvocationExpression(IdentifierName("GetEvent")),
                hasSetter: false
            );

            yield return memberBase;
        }
    }
}
