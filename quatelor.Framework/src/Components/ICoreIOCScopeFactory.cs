namespace quatelor.Framework.Components;

/// <summary>
/// The factory of a scope; only scopes register it.
/// </summary>
public interface ICoreIOCScopeFactory : ICoreIOCFactory
{
}
