namespace quatelor.Framework.Models;


/// <summary>
///   Provides access to a generated logger property declaration, which
///   returns the logging event named after the property.</summary>
internal interface ICoreGenerateLoggerPropertyDeclaration
    : ICoreGeneratePropertyDeclaration
{ }
