/*
 * The generic Create hides the untyped one, so either view of a successor can build the token.
 */
using quatelor.Framework.Models;

namespace quatelor.Framework.Fluent;

public interface ICoreOwnerTokenFactorySuccessor
{
    ICoreOwnerToken Create();
}

public interface ICoreOwnerTokenFactorySuccessor<out TToken> : ICoreOwnerTokenFactorySuccessor where TToken : ICoreOwnerToken
{
    new TToken Create();
}
