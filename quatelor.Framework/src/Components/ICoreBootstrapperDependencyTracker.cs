using quatelor.Framework.Fluent;

namespace quatelor.Framework.Components;

/// <summary>
/// Handed to each module's SetupDependencies to order or skip the steps of all modules.
/// </summary>
public interface ICoreBootstrapperDependencyTracker : ICoreBootstrapperDependencyInitiator
{
}
