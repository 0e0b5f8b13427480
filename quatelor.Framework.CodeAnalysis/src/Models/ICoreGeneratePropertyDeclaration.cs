using Microsoft.CodeAnalysis;


namespace quatelor.Framework.Models;


/// <summary>
///   Provides access to a generated property declaration.</summary>
internal interface ICoreGeneratePropertyDeclaration : ICoreGeneratePropoertyOrFieldMemberDeclaration
{
    /// <summary>
    ///   Gets or sets the <see cref="IPropertySymbol"/> instance of the member to generate.</summary>
    IPropertySymbol Property { get; set; }

    /// <summary>
    ///   Gets or sets the name of the property to generate.</summary>
    string PropertyName { get; set; }

    /// <summary>
    ///   Gets or sets the type of the property to generate.</summary>
    ITypeSymbol PropertyType { get; set; }

    /// <summary>
    ///   Gets or sets the type that declares the property to generate.</summary>
    ITypeSymbol DeclarationType { get; set; }
}
