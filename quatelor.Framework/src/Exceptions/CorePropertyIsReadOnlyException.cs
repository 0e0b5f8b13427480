using System;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using JetBrains.Annotations;
using quatelor.Framework.Resources;

// ReSharper disable once CheckNamespace

namespace quatelor.Framework.Exceptions;

/// <summary>
/// This exception is thrown if a read-only property is written.
/// </summary>
public class CorePropertyIsReadOnlyException : MemberAccessException
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly string _propertyName;

    [Pure, NotNull]
    private static string FormatMessage(PropertyInfo property)
    {
        // A null property is rejected while the message is being built, before Property is
        // assigned.
        return property is null
            ? throw new ArgumentNullException(nameof(property))
            : string.Format(CultureInfo.CurrentCulture, CoreErrorMessages.PropertyIsReadOnly_Format, property.Name);
    }

    [Pure, NotNull]
    private static string FormatMessage(string propertyName)
    {
        // CallerMemberName fills the name when it is omitted, but an explicit null is still
        // rejected.
        return propertyName is null
            ? throw new ArgumentNullException(nameof(propertyName))
            : string.Format(CultureInfo.CurrentCulture, CoreErrorMessages.PropertyIsReadOnly_Format, propertyName);
    }

    /// <summary>
    /// Gets the violated read-only property.
    /// </summary>
    [CanBeNull]
    public PropertyInfo Property { get; }

    /// <summary>
    /// Gets the name of the violated read-only property.
    /// </summary>
    /// <returns>
    /// The violated read-only property's name.
    /// </returns>
    [CanBeNull]
    public string PropertyName => _propertyName ?? Property?.Name;

    /// <summary>
    /// Creates an instance.
    /// </summary>
    /// <param name="property">
    /// The violated read-only property.
    /// </param>
    public CorePropertyIsReadOnlyException(PropertyInfo property) : base(FormatMessage(property))
    {
        Property = property;
        // Only one of the two fields is ever set; PropertyName reads the stored name first, then
        // Property.Name.
        _propertyName = default;
    }

    /// <summary>
    /// Creates an instance.
    /// </summary>
    /// <param name="propertyName">
    /// The name of the violated read-only property.
    /// </param>
    public CorePropertyIsReadOnlyException([CallerMemberName] [NotNull] string propertyName = null) : base(FormatMessage(propertyName))
    {
        Property = null;
        // Property stays null on this path, so callers get only the name.
        _propertyName = propertyName;
    }
}
