using Microsoft.CodeAnalysis.CSharp.Syntax;


namespace quatelor.Framework.Models;


/// <summary>
///   Provides access to a generated member declaration, used for dependency
///   injection and similar tasks.</summary>
internal interface ICoreGenerateMemberDeclaration
{
    /// <summary>
    ///   Gets the name of the source member, which is defined as the
    ///   identifier of the property or the field identifier without the prefix.</summary>
    string MemberName { get; }

    /// <summary>
    ///   Creates the corresponding syntax node representing the declaration.</summary>
    /// <returns>
    ///   A sequence of <see cref="MemberDeclarationSyntax"/> instances.</returns>
    IEnumerable<MemberDeclarationSyntax> CreateSyntax();
}
