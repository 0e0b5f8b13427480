using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using JetBrains.Annotations;
using quatelor.Framework.Resources;

// ReSharper disable once CheckNamespace

namespace quatelor.Framework.Exceptions;

/// <summary>
/// This exception is thrown if a requested embedded resource doesn't exists in the given assembly.
/// </summary>
public class CoreMissingEmbeddedResourceException : KeyNotFoundException
{
    private static string FormatMessage(string resourcePath, Assembly sourceAssembly)
    {
        // The detailed format is used when either part is known. A missing part shows as empty,
        // for example an assembly without a path.
        if (string.IsNullOrWhiteSpace(resourcePath) == false || sourceAssembly is not null)
        {
            // Only the assembly's short name goes into the message, not its full display name.
            return string.Format(CultureInfo.CurrentCulture, CoreErrorMessages.MissingEmbeddedResource_Format, sourceAssembly?.GetName().Name, resourcePath);
        }

        // This generic message is used only when the path is null or whitespace and no assembly is
        // given, which is what the parameterless constructors pass.
        return CoreErrorMessages.MissingEmbeddedResource;
    }

    /// <summary>
    /// Gets the requested resource path and name.
    /// </summary>
    [CanBeNull]
    public string ResourcePath { get; }

    /// <summary>
    /// Gets the assembly containing or supposed to contain the resource.
    /// </summary>
    [CanBeNull]
    public Assembly SourceAssembly { get; }

    /// <summary>
    /// Creates an instance.
    /// </summary>
    /// <param name="resourcePath">
    /// The requested resource path and name.
    /// </param>
    /// <param name="sourceAssembly">
    /// The assembly containing or supposed to contain the resource.
    /// </param>
    public CoreMissingEmbeddedResourceException([CanBeNull] string resourcePath, [CanBeNull] Assembly sourceAssembly) : base(FormatMessage(resourcePath, sourceAssembly))
    {
        ResourcePath = resourcePath;
        SourceAssembly = sourceAssembly;
    }

    /// <summary>
    /// Creates an instance.
    /// </summary>
    /// <param name="resourcePath">
    /// The requested resource path and name.
    /// </param>
    /// <param name="sourceAssembly">
    /// The assembly containing or supposed to contain the resource.
    /// </param>
    /// <param name="innerException">
    /// The inner exception.
    /// </param>
    public CoreMissingEmbeddedResourceException([CanBeNull] string resourcePath, [CanBeNull] Assembly sourceAssembly, [CanBeNull] Exception innerException) : base(FormatMessage(resourcePath, sourceAssembly), innerException)
    {
        ResourcePath = resourcePath;
        SourceAssembly = sourceAssembly;
    }

    /// <summary>
    /// Creates an instance.
    /// </summary>
    public CoreMissingEmbeddedResourceException() : base(FormatMessage(null, null))
    {
    }

    /// <summary>
    /// Creates an instance.
    /// </summary>
    /// <param name="innerException">
    /// The inner exception.
    /// </param>
    public CoreMissingEmbeddedResourceException(Exception innerException) : base(FormatMessage(null, null), innerException)
    {
    }
}
