using Microsoft.CodeAnalysis;


namespace quatelor.Framework.Models;


/// <summary>
///   Provides access to the attribute declaration of an injector.</summary>
internal interface ICoreGenerateInjectorAttributeDeclaration
    : ICoreGeneratorDeclaration
{
    /// <summary>
    ///   Gets or sets the <see cref="INamedTypeSymbol"/> of the dependency type.
    ///   This type will be used as return type for the properties generated
    ///   by the code generator.</summary>
    INamedTypeSymbol DeclarationType { get; set; }
}
