namespace quatelor.Framework.MemberTemplates;

/// <summary>
/// Creation check as the registry offers it; the registry takes the same overloads as the factory.
/// </summary>
public interface ICoreIOCCanCreateInstanceRegistryMethods : ICoreIOCCanCreateInstanceMethods {
}
