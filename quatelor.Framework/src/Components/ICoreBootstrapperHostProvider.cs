/*
 * Holds a single host object, and both SetHost and TrySetHost return an owner token.
 */
using quatelor.Framework.Models;

namespace quatelor.Framework.Components
{
  public interface ICoreBootstrapperHostProvider
  {
    object Host { get; }

    ICoreOwnerToken SetHost(object host);
    ICoreOwnerToken TrySetHost(object host);
  }
}
