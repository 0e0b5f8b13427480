/*
 * Wraps bootstrapper callbacks as configuration steps whose identity is the wrapped delegate. Two
 * steps are equal, and hash alike, when their callbacks compare equal under the default delegate
 * comparer. The register step hands an ICoreIOCRegistry straight to its callback. The initialize
 * step accepts either of two callback shapes and, at Invoke time, uses the stored delegate's
 * runtime type to choose which arguments to supply.
 */
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System;
using quatelor.Framework.Delegates;
using quatelor.Framework.MemberTemplates;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Components;

namespace quatelor.Framework.Models;

public abstract class CoreIOCConfigureStep : ICoreIOCConfigureStep
{
    private static readonly EqualityComparer<Delegate> CallbackEqualityComparer = EqualityComparer<Delegate>.Default;

    public bool Equals(ICoreIOCConfigureStep other)
    {
        if (other is null)
            return false;

        if (ReferenceEquals(this, other))
            return true;

        // Reference equality above is only a shortcut. Beyond it the result depends solely on the
        // callbacks, so distinct step objects wrapping equal delegates count as duplicates.
        return CallbackEqualityComparer.Equals(Callback, other.Callback);
    }

    public override bool Equals(object obj)
        => obj is ICoreIOCConfigureStep other && Equals(other);

    public override int GetHashCode()
        => CallbackEqualityComparer.GetHashCode(Callback);

    public abstract Delegate Callback { get; }
}

public sealed class CoreIOCInitializeStep
    : CoreIOCConfigureStep,
      ICoreIOCInitializeStep
{
    public override Delegate Callback { get; }

    public CoreIOCInitializeStep(procBootstrapperInitialize callback)
    {
        if (callback is null)
            throw new ArgumentNullException(nameof(callback));

        Callback = callback;
    }

    public CoreIOCInitializeStep(procBootstrapperInitialize2 callback)
    {
        if (callback is null)
            throw new ArgumentNullException(nameof(callback));

        Callback = callback;
    }

    public void Invoke(ICoreIOCFactory factory, ICorePushOne<IDisposable> lifetimeObjects)
    {
        var currentCallback = Callback;

        if (currentCallback is procBootstrapperInitialize callback)
        {
            callback(factory, lifetimeObjects);
            return;
        }

        if (currentCallback is procBootstrapperInitialize2 callback2)
        {
            if (factory is null)
                throw new ArgumentNullException(nameof(factory));

            // The second callback shape needs an IServiceProvider that the factory can resolve. If
            // the factory cannot supply one, a CoreKeyNotFoundException naming IServiceProvider is
            // thrown before the callback runs.
            if (!factory.TryGetContainerService<IServiceProvider>(out var provider))
                throw new CoreKeyNotFoundException(typeof(IServiceProvider));

            callback2(provider, lifetimeObjects);
            return;
        }

        throw new CoreTypeNotSupportedException(Callback.GetType());
    }
}
