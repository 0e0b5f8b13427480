namespace quatelor.Framework.Models;


/// <summary>
///   Provides access to a generated method declaration.</summary>
internal interface ICoreGenerateMethodDeclaration
    : ICoreGenerateMemberDeclaration
{ }
