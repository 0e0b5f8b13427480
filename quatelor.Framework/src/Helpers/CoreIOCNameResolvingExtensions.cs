/*
 * Turns an eCoreIOCNameResolving that may be Default into a concrete mode. NameOnly and NameFirst
 * pass through unchanged, Default is replaced by a fallback the caller supplies, and any other
 * value throws CoreArgumentOutOfRangeException. The fallbacks are checked first, so a Default
 * fallback throws even when value is NameOnly.
 */
using quatelor.Framework.Enums;
using quatelor.Framework.Exceptions;

namespace quatelor.Framework.Helpers;

public static class CoreIOCNameResolvingExtensions
{
    public static eCoreIOCNameResolving Resolve(this eCoreIOCNameResolving value, eCoreIOCNameResolving @default)
    {
        if ( @default == eCoreIOCNameResolving.Default )
            throw new CoreArgumentOutOfRangeException(nameof(@default), @default);

        return value switch
        {
            eCoreIOCNameResolving.Default       => @default,
            eCoreIOCNameResolving.NameOnly  => value,
            eCoreIOCNameResolving.NameFirst => value,
            _                                   => throw new CoreArgumentOutOfRangeException(nameof(value), value)
        };
    }

    public static eCoreIOCNameResolving Resolve(this eCoreIOCNameResolving value,
                                                string?                    instanceName,
                                                eCoreIOCNameResolving      withInstanceName,
                                                eCoreIOCNameResolving      withoutInstanceName)
    {
        // Each fallback must itself be concrete, or the result could still be Default.
        if ( withoutInstanceName == eCoreIOCNameResolving.Default )
            throw new CoreArgumentOutOfRangeException(nameof(withoutInstanceName), withoutInstanceName);

        if ( withInstanceName == eCoreIOCNameResolving.Default )
            throw new CoreArgumentOutOfRangeException(nameof(withInstanceName), withInstanceName);

        // For example, Default with instanceName "db" gives withInstanceName, and Default with
        // null gives withoutInstanceName. An empty string is not null, so it counts as having a
        // name.
        return value switch
        {
            eCoreIOCNameResolving.Default       => instanceName == null ? withoutInstanceName : withInstanceName,
            eCoreIOCNameResolving.NameOnly  => value,
            eCoreIOCNameResolving.NameFirst => value,
            _                                   => throw new CoreArgumentOutOfRangeException(nameof(value), value)
        };
    }
}
