using quatelor.Framework.Models;

namespace quatelor.Framework.Fluent;

/// <summary>
/// Hides the base Create and returns the struct token.
/// </summary>
public interface ICoreSlimOwnerTokenFactorySuccessor : ICoreOwnerTokenFactorySuccessor
{
    new CoreSlimOwnerToken Create();
}

/// <summary>
/// Typed form; Create returns the struct token without boxing.
/// </summary>
public interface ICoreSlimOwnerTokenFactorySuccessor<TToken> : ICoreOwnerTokenFactorySuccessor<TToken>
    where TToken : struct, ICoreOwnerToken
{
}
