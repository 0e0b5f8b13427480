using Microsoft.CodeAnalysis.CSharp.Syntax;


namespace quatelor.Framework.Models;


/// <summary>
///   Provides access to a generated <c>GetLoggerProductName</c> method declaration.</summary>
internal interface ICoreGenerateGetLoggerProductNameMethodDeclaration
    : ICoreGenerateMethodDeclaration
{
    /// <summary>
    ///   Gets or sets the Product name to return by the method.</summary>
    string ProductName { get; set; }
}
