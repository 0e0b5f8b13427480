namespace quatelor.Framework.Models;


/// <summary>
///   Provides access to a readonly field of an injector that the generated
///   constructor initializes.</summary>
internal interface ICoreGenerateInjectorFieldDeclaration
    : ICoreGenerateFieldDeclaration
{ }
