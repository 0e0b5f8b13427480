using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp.Syntax;
using Microsoft.CodeAnalysis.Text;

namespace quatelor.Framework.Models
{
    /// <summary>
    /// Implements <see cref="ICoreGeneratorDeclaration"/> as common base class for
    /// all concrete implementations.
    /// </summary>
    internal abstract class CoreGeneratorDeclaration : ICoreGeneratorDeclaration
    {
        /// <inheritdoc/>
        public SyntaxTree SyntaxTree { get; set; }

        /// <inheritdoc/>
        public TextSpan? TextSpan { get; set; }

        ///<summary>
        ///Returns a string that represents the current object.
        ///</summary>
        ///<returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            // Without a tree or a span there is no source text to show, so the default object name
            // is returned.
            if (this.SyntaxTree == null || !this.TextSpan.HasValue)
            {
                return base.ToString();
            }
            // Returns the exact source text covered by the span, which is useful in diagnostics
            // and the debugger.
            return this.SyntaxTree.GetText().ToString(this.TextSpan.Value);
        }
    }
}
