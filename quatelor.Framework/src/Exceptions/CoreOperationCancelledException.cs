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
/// This exception is thrown if an awaiting operation gets a cancellation request.
/// </summary>
public class CoreOperationCancelledException : OperationCanceledException
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly WeakReference _target;

    [Pure, NotNull]
    private static string FormatMessage(object target, [NotNull] string callerMemberName)
    {
        // Null is rejected while the message is being built, so the public constructors throw
        // before the protected ones run.
        if (target is null)
        {
            throw new ArgumentNullException(nameof(target));
        }

        // A Type passed as target is named directly, which lets static operations report their
        // declaring type.
        var type = target as Type ?? target.GetType();

        return string.Format(CultureInfo.CurrentCulture, CoreErrorMessages.OperationCancelled_Format, callerMemberName, type.ToPrettierString());
    }

    /// <summary>
    /// Gets the operation controlling instance.
    /// </summary>
    [CanBeNull]
    public object Target => _target?.Target;

    /// <summary>
    /// Gets the optional cancellation token, which can be used to find the operation.
    /// </summary>
    [CanBeNull]
    public object CancellationToken { get; }

    /// <summary>
    /// Gets the name of the method, which initiated the operation.
    /// </summary>
    [CanBeNull]
    public string CallerMemberName { get; }

    /// <summary>
    /// Creates an instance.
    /// </summary>
    /// <param name="target">
    /// The operation controlling instance.
    /// </param>
    /// <param name="token">
    /// An optional cancellation token, which can be used to find the operation.
    /// </param>
    /// <param name="callerMemberName">
    /// The name of the method, which initiated the operation.
    /// </param>
    public CoreOperationCancelledException(object target, [CanBeNull] object token = null, [CallerMemberName] string callerMemberName = null) : this(target, FormatMessage(target, callerMemberName), token, callerMemberName)
    {
    }

    /// <summary>
    /// Creates an instance.
    /// </summary>
    /// <param name="target">
    /// The operation controlling instance.
    /// </param>
    /// <param name="innerException">
    /// The inner exception.
    /// </param>
    /// <param name="token">
    /// An optional cancellation token, which can be used to find the operation.
    /// </param>
    /// <param name="callerMemberName">
    /// The name of the method, which initiated the operation.
    /// </param>
    public CoreOperationCancelledException(object target, Exception innerException, [CanBeNull] object token = null, [CallerMemberName] string callerMemberName = null) : this(target, FormatMessage(target, callerMemberName), innerException, token, callerMemberName)
    {
    }

    /// <summary>
    /// Creates an instance.
    /// </summary>
    /// <param name="target">
    /// The operation controlling instance.
    /// </param>
    /// <param name="message">
    /// The error message.
    /// </param>
    /// <param name="token">
    /// An optional cancellation token, which can be used to find the operation.
    /// </param>
    /// <param name="callerMemberName">
    /// The name of the method, which initiated the operation.
    /// </param>
    protected CoreOperationCancelledException(object target, [CanBeNull] string message, [CanBeNull] object token = null, [CanBeNull] string callerMemberName = null) : base(message)
    {
        // When a protected constructor is called directly with null, this builds a WeakReference
        // to null and Target returns null. Only the public constructors pass through the null
        // check in FormatMessage.
        _target = target as WeakReference ?? new WeakReference(target);
        // The token is stored as object and is never inspected, so any identifying value can be
        // passed.
        CancellationToken = token;
        CallerMemberName = callerMemberName;
    }

    /// <summary>
    /// Creates an instance.
    /// </summary>
    /// <param name="target">
    /// The operation controlling instance.
    /// </param>
    /// <param name="message">
    /// The error message.
    /// </param>
    /// <param name="innerException">
    /// The inner exception.
    /// </param>
    /// <param name="token">
    /// An optional cancellation token, which can be used to find the operation.
    /// </param>
    /// <param name="callerMemberName">
    /// The name of the method, which initiated the operation.
    /// </param>
    protected CoreOperationCancelledException(object target, [CanBeNull] string message, Exception innerException, [CanBeNull] object token = null, [CanBeNull] string callerMemberName = null) : base(message, innerException)
    {
        // This keeps the same rules as the other protected constructor, with the inner exception
        // handed to the base.
        _target = target as WeakReference ?? new WeakReference(target);
        CancellationToken = token;
        CallerMemberName = callerMemberName;
    }
}
