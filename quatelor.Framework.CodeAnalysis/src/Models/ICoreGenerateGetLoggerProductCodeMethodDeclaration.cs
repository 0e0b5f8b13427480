using Microsoft.CodeAnalysis.CSharp.Syntax;


namespace quatelor.Framework.Models;


/// <summary>
///   Provides access to a generated <c>GetLoggerProductCode</c> method declaration.</summary>
internal interface ICoreGenerateGetLoggerProductCodeMethodDeclaration
    : ICoreGenerateMethodDeclaration
{
    /// <summary>
    ///   Gets or sets the Product code to return by the method.</summary>
    int? ProductCode { get; set; }
}
