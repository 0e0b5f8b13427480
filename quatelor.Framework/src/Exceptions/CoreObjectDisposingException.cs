using System;
using System.Diagnostics;
using System.Globalization;

using JetBrains.Annotations;
using quatelor.Framework.Helpers;
using quatelor.Framework.Resources;

// ReSharper disable once CheckNamespace

namespace quatelor.Framework.Exceptions;

/// <summary>
/// This exception is thrown if a certain object is disposed.
/// </summary>
public class CoreObjectDisposingException : ObjectDisposedException
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly WeakReference _reference;

    [Pure, NotNull]
    private static string FormatMessage([CanBeNull] object reference)
    {
        // A string is treated as a ready-made message instead of as the disposing object.
        switch (reference)
        {
            case null:
                return CoreErrorMessages.ObjectIsDisposing;
            case Type type:
                return string.Format(CultureInfo.CurrentCulture, CoreErrorMessages.ObjectIsDisposing_Type_Format, type.ToPrettierString());
            case string error:
                return error;
            default:
            {
                var type = reference.GetType();
                // The object itself is formatted too, so the message uses its ToString output.
                return string.Format(CultureInfo.CurrentCulture, CoreErrorMessages.ObjectIsDisposing_Object_Format, type.ToPrettierString(), reference);
            }
        }
    }

    /// <summary>
    /// Gets the (weak) reference of the disposing object.
    /// </summary>
    [CanBeNull]
    public object Reference => _reference?.Target;

    /// <summary>
    /// Creates an instance.
    /// </summary>
    /// <param name="reference">
    /// The reference of the disposing object.
    /// </param>
    public CoreObjectDisposingException([CanBeNull] object reference) : base(FormatMessage(reference), innerException: null)
    {
        // Null stays null so Reference reports no object. An incoming WeakReference is reused;
        // anything else, including a string message, is held weakly so the exception does not keep
        // it alive.
        _reference = reference is null ? null : reference as WeakReference ?? new WeakReference(reference);
    }

    /// <summary>
    /// Creates an instance.
    /// </summary>
    /// <param name="reference">
    /// The reference of the disposing object.
    /// </param>
    /// <param name="innerException">
    /// The inner exception.
    /// </param>
    public CoreObjectDisposingException([CanBeNull] object reference, [CanBeNull] Exception innerException) : base(FormatMessage(reference), innerException)
    {
        _reference = reference is null ? null : reference as WeakReference ?? new WeakReference(reference);
    }
}
