/*
 * Describes one dependency of a constructor parameter, field or property, which the instance
 * creator passes to the container's TryResolveDependency when it builds an instance.
 */
#pragma warning disable S1104
#pragma warning disable S1444

using quatelor.Framework.Enums;

namespace quatelor.Framework.Components;

internal abstract class CoreIOCInstanceCreatorParameterOrMember
{
    internal string DependencyName { get; }
    internal Type DependencyType { get; }
    /// <summary>
    /// If the dependency cannot be resolved and this is false, the instance creator throws
    /// CoreUnknownTypeException; if true, it uses a default value.
    /// </summary>
    internal bool IsOptional { get; }
    internal string? InstanceName { get; }
    internal eCoreIOCNameResolving NameResolving { get; }
    internal bool HasInstanceName { get; }
    internal bool DependencyNameEqualsInstanceName { get; }

    protected CoreIOCInstanceCreatorParameterOrMember(string dependencyName, Type dependencyType, bool isOptional, string? instanceName, eCoreIOCNameResolving nameResolving)
    {
        DependencyName = dependencyName;
        DependencyType = dependencyType;
        IsOptional = isOptional;
        InstanceName = instanceName;
        NameResolving = nameResolving;

        HasInstanceName = instanceName != null;
        // This flag is computed once with the container's InstanceNameComparer, so later lookups
        // do not compare the names again.
        DependencyNameEqualsInstanceName = CoreIOCContainer.InstanceNameComparer.Equals(dependencyName, instanceName);
    }
}
