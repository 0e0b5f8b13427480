using Microsoft.CodeAnalysis;


namespace quatelor.Framework.Models;


/// <summary>
///   Provides access to a generated field declaration, used for dependency
///   injection and similar tasks.</summary>
internal interface ICoreGenerateFieldDeclaration : ICoreGeneratePropoertyOrFieldMemberDeclaration
{
    /// <summary>
    ///   Gets or sets the <see cref="IFieldSymbol"/> instance of the member to generate.</summary>
    IFieldSymbol Field { get; set; }

    /// <summary>
    ///   Gets or sets the name of the source field to use. If this property is
    ///   <see langword="null"/>, the member name of <see cref="Field"/> is used.</summary>
    string? FieldName { get; set; }

    /// <summary>
    ///   Gets or sets the type of the field to generate.</summary>
    ITypeSymbol FieldType { get; set; }

    /// <summary>
    ///   Gets or sets the type of the declaring class of the field to generate.</summary>
    ITypeSymbol DeclarationType { get; set; }
}
