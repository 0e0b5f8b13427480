using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.Text;


namespace quatelor.Framework.Models;


/// <summary>
///   Provides access to the source location of a declaration read by the
///   code generator.</summary>
internal interface ICoreGeneratorDeclaration
{
    /// <summary>
    ///   Gets or sets the <see cref="SyntaxTree"/> the declaration was read from.</summary>
    SyntaxTree SyntaxTree { get; set; }

    /// <summary>
    ///   Gets or sets the span of the declaration in <see cref="SyntaxTree"/>.</summary>
    TextSpan? TextSpan { get; set; }
}
