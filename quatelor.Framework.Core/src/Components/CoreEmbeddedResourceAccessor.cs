using System;
using System.Reflection;
using System.Text;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components;

/// <summary>
///     Accessor that allows querying binary and textual resources from a module.
///     All resources should be embedded to an assembly to be compatible with a packaged/readonly environment.
/// </summary>
public sealed class CoreEmbeddedResourceAccessor : ICoreEmbeddedResourceAccessor
{
    /// <inheritdoc />
    public ICoreEmbeddedBinaryResourceReference GetBinaryResource(string resourcePath, Assembly? sourceAssembly = null, NCObject? sender = null, bool checkExists = true)
    {
        // Normalize arguments.
        if (resourcePath is null)
            throw new ArgumentNullException(nameof(resourcePath));

        // GetCallingAssembly resolves to the assembly that called this method, so the default
        // depends on the direct caller and not on the original requester.
        sourceAssembly ??= Assembly.GetCallingAssembly();

        // Create reference instance.
        var resource = new CoreEmbeddedBinaryResourceReference(resourcePath, sourceAssembly);

        // Check if resource exists if desired.
        if (checkExists && !resource.Exists())
            throw new CoreMissingEmbeddedResourceException(resourcePath, sourceAssembly);
        
        // Return result.
        return resource;
    }

    /// <inheritdoc />
    public ICoreEmbeddedTextResourceReference GetTextResource(string resourcePath, Assembly? sourceAssembly = null, NCObject? sender = null, bool checkExists = true, Encoding? encoding = null, bool detectEncodingFromByteOrderMarks = false)
    {
        // Normalize arguments.
        if (resourcePath is null)
            throw new ArgumentNullException(nameof(resourcePath));
        
        // Here sender is passed on to the text reference, whereas the binary variant does not use
        // it.
        sourceAssembly ??= Assembly.GetCallingAssembly();

        // Create reference instance.
        var resource = new CoreEmbeddedTextResourceReference(resourcePath, sourceAssembly, sender, encoding, detectEncodingFromByteOrderMarks);

        // Check if resource exists if desired.
        if (checkExists && !resource.Exists())
            throw new CoreMissingEmbeddedResourceException(resourcePath, sourceAssembly);
        
        // Return result.
        return resource;
    }
}
