namespace quatelor.Framework.MemberTemplates;

/// <summary>
/// Generic creation check as the registry offers it; the registry takes the same overloads as the
/// factory.
/// </summary>
public interface ICoreIOCCanCreateInstanceOfRegistryMethods : ICoreIOCCanCreateInstanceOfMethods {
}
