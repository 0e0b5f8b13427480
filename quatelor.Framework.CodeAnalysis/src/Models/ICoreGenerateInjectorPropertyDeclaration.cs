using Microsoft.CodeAnalysis;


namespace quatelor.Framework.Models;


/// <summary>
///   Provides access to a generated injector property declaration.</summary>
internal interface ICoreGenerateInjectorPropertyDeclaration
    : ICoreGeneratePropertyBackedDeclaration
{
    /// <summary>
    ///   Gets or sets the <see cref="IPropertySymbol"/> instance of the member
    ///   to generate.</summary>
    IPropertySymbol Property { get; set; }

    /// <summary>
    ///   Gets or sets the name of the source property to use. If this property is
    ///   <see langword="null"/>, the member name of <see cref="Property"/> is used.</summary>
    string? PropertyName { get; set; }

    /// <summary>
    ///   Gets or sets the type of the property to generate.</summary>
    ITypeSymbol PropertyType { get; set; }

    /// <summary>
    ///   Gets or sets the type of the declaring class of the property to generate.</summary>
    ITypeSymbol DeclarationType { get; set; }
}
