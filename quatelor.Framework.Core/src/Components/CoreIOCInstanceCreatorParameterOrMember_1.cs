/*
 * Adds the reflection member behind a dependency (a ParameterInfo, FieldInfo or PropertyInfo),
 * which the creator reads for parameter default values and uses to set fields.
 */
#pragma warning disable S1104
#pragma warning disable S1444
#pragma warning disable S3218

using quatelor.Framework.Enums;

namespace quatelor.Framework.Components;

internal sealed class CoreIOCInstanceCreatorParameterOrMember<TDefinition>(TDefinition? definition, string dependencyName, Type dependencyType, bool isOptional, string? instanceName, eCoreIOCNameResolving nameResolving) : CoreIOCInstanceCreatorParameterOrMember(dependencyName, dependencyType, isOptional, instanceName, nameResolving) where TDefinition : class
{
    internal TDefinition? Definition { get; } = definition;
}
