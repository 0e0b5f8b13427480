using System.Globalization;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.CSharp.Syntax;

namespace quatelor.Framework.Models
{
    /// <summary>
    /// Syntax helpers of the generated member declarations.
    /// </summary>
    internal static class CoreGenerateDeclarationExtensions
    {
        /// <summary>
        /// Gives the fully qualified type syntax of <paramref name="type"/>, so generated code needs no using directives.
        /// </summary>
        internal static TypeSyntax ToTypeSyntax(this ITypeSymbol type)
        {
            return SyntaxFactory.ParseTypeName(type.ToDisplayString(SymbolDisplayFormat.FullyQualifiedFormat));
        }

        /// <summary>
        /// Lower-cases the first character, e.g. ServiceProvider gives serviceProvider.
        /// </summary>
        internal static string ToCamelCase(this string name)
        {
            return name.Length is 0 ? name : char.ToLower(name[0], CultureInfo.InvariantCulture) + name.Substring(1);
        }
    }
}
