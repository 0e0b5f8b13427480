using quatelor.Framework.Models;

namespace quatelor.Framework.Fluent;

/// <summary>
/// Hides the base Create and returns the struct token.
/// </summary>
public interface ICoreSlimOwnerTokenFactorySuccessor : ICoreOwnerTokenFactorySuccessor
{
    new CoreSlimOwnerToken Create();
}
