namespace quatelor.Framework.Models;


/// <summary>
///   Provides access to a generated property declaration whose value is stored
///   by the generated class, e.g. from a constructor parameter.</summary>
internal interface ICoreGeneratePropertyBackedDeclaration
    : ICoreGeneratePropertyDeclaration
{ }
