/*
 * Wraps a module registry for a fluent bootstrapper chain and rejects null at construction. A
 * default(struct) value still carries a null ModuleRegistry.
 */
using quatelor.Framework.Components;

namespace quatelor.Framework.Fluent;

public readonly struct CoreFrameworkBootstrapperModuleSelector
{
    public ICoreBootstrapperModuleRegistry ModuleRegistry { get; }

    public CoreFrameworkBootstrapperModuleSelector(ICoreBootstrapperModuleRegistry moduleRegistry)
    {
        if (moduleRegistry == null)
            throw new ArgumentNullException(nameof(moduleRegistry));

        ModuleRegistry = moduleRegistry;
    }
}
