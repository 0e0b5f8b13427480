using System;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.CompilerServices;
using JetBrains.Annotations;
using quatelor.Framework.Helpers;
using quatelor.Framework.Resources;

// ReSharper disable once CheckNamespace

namespace quatelor.Framework.Exceptions;

/// <summary>
/// This exception is thrown if a specific member is accessed, which is not supported.
/// </summary>
public class CoreMemberAccessNotSupportedException : NotSupportedException
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly (string StringTarget, Type TypeTarget, object ValueTarget, WeakReference Reference) _target;

    /// <summary>
    /// Null is rejected here because this runs inside the base constructor call, before WrapTarget,
    /// which would otherwise fail on target.GetType().
    /// </summary>
    private static string FormatMessage(object target, [CanBeNull] string callerMemberName)
    {
        if (target is null)
        {
            throw new ArgumentNullException(nameof(target));
        }

        // A WeakReference is unwrapped so the message names the referenced type rather than
        // WeakReference; a collected target falls back to object.
        if (target is WeakReference weak)
        {
            target = weak.Target;
        }

        var type = target switch
        {
            null => typeof(object),
            string => typeof(string),
            Type type2 => type2,
            _ => target.GetType(),
        };

        return string.Format(CultureInfo.CurrentCulture, CoreErrorMessages.MemberAccessNotSupported_Format, callerMemberName, type.ToPrettierString());
    }

    /// <summary>
    /// Strings and types are held strongly because they identify the member rather than a live
    /// instance. Value types are kept boxed, and other objects are held weakly so the exception
    /// does not keep them alive.
    /// </summary>
    private static (string, Type, object, WeakReference) WrapTarget(object target)
    {
        switch (target)
        {
            case string text:
                return (text, null, null, null);
            case Type type:
                return (null, type, null, null);
            default:
            {
                // An incoming WeakReference is reused instead of being wrapped a second time.
                return target.GetType().IsValueType ? (null, null, target, null) : (null, null, null, target as WeakReference ?? new WeakReference(target));
            }
        }
    }

    /// <summary>
    /// Gets the target identifying the member access error.
    /// </summary>
    public object Target
    {
        // At most one slot of the tuple is set, so the first non-null one is the target. It can
        // become null once a weakly held object has been collected.
        get
        {
            object result = _target.StringTarget;

            // ReSharper disable once UseNullPropagation
            if (result is null)
            {
                result = _target.TypeTarget;
            }

            // ReSharper disable once UseNullPropagation
            if (result is null)
            {
                result = _target.ValueTarget;
            }

            // ReSharper disable once UseNullPropagation
            if (result is null)
            {
                result = _target.Reference?.Target;
            }

            return result;
        }
    }

    /// <summary>
    /// Gets the name of the underlying class member.
    /// </summary>
    [CanBeNull]
    public string CallerMemberName { get; }

    /// <summary>
    /// Creates an instance.
    /// </summary>
    /// <param name="target">
    /// The target class instance.
    /// </param>
    /// <param name="callerMemberName">
    /// The case-sensitive name of a class member.
    /// </param>
    public CoreMemberAccessNotSupportedException(object target, [CallerMemberName] string callerMemberName = null) : base(FormatMessage(target, callerMemberName))
    {
        // WrapTarget runs after FormatMessage has already rejected null, so target is never null
        // here.
        _target = WrapTarget(target);
        CallerMemberName = callerMemberName;
    }

    /// <summary>
    /// Creates an instance.
    /// </summary>
    /// <param name="target">
    /// The target class instance.
    /// </param>
    /// <param name="innerException">
    /// The inner exception.
    /// </param>
    /// <param name="callerMemberName">
    /// The case-sensitive name of a class member.
    /// </param>
    public CoreMemberAccessNotSupportedException(object target, Exception innerException, [CallerMemberName] string callerMemberName = null) : base(FormatMessage(target, callerMemberName), innerException)
    {
        _target = WrapTarget(target);
        CallerMemberName = callerMemberName;
    }
}
