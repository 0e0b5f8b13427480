using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp.Syntax;


namespace quatelor.Framework.Models;


/// <summary>
///   Provides access to a generated property or field declaration.</summary>
internal interface ICoreGeneratePropoertyOrFieldMemberDeclaration
    : ICoreGenerateMemberDeclaration
{
    /// <summary>
    ///   Gets the type of the property or field.</summary>
    ITypeSymbol MemberType { get; }
}
