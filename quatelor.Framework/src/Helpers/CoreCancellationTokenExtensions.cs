/*
 * Links a parent CancellationToken to a child token through a new
 * CoreCancellationTokenRegistration, with no delay, a TimeSpan delay or a millisecond delay. Each
 * overload builds the registration and at once calls its Deconstruct. The caller gets back the
 * value Deconstruct returns, and the out parameter receives the token Deconstruct writes.
 */
using System;
using System.Threading;

namespace quatelor.Framework.Helpers;

public static class CoreCancellationTokenExtensions
{
    /// <summary>
    /// The registration is created and deconstructed in one expression, so the caller holds no
    /// reference to it except what Deconstruct returns.
    /// </summary>
    public static CoreCancellationTokenRegistration Forward(this CancellationToken parent,
                                                            CancellationToken      child,
                                                            out CancellationToken  cancellationToken)
    {
        // ReSharper disable once HeapView.ObjectAllocation.Evident
        return new CoreCancellationTokenRegistration(parent, child).Deconstruct(out cancellationToken);
    }

    /// <summary>
    /// Works like the plain overload, but the delay is handed to the registration constructor as a
    /// TimeSpan.
    /// </summary>
    public static CoreCancellationTokenRegistration Forward(this CancellationToken parent,
                                                            CancellationToken      child,
                                                            out CancellationToken  cancellationToken,
                                                            TimeSpan               delay)
    {
        // ReSharper disable once HeapView.ObjectAllocation.Evident
        return new CoreCancellationTokenRegistration(parent, child, delay).Deconstruct(out cancellationToken);
    }

    public static CoreCancellationTokenRegistration Forward(this CancellationToken parent,
                                                            CancellationToken      child,
                                                            out CancellationToken  cancellationToken,
                                                            int                    millisecondsDelay)
    {
        // ReSharper disable once HeapView.ObjectAllocation.Evident
        return new CoreCancellationTokenRegistration(parent, child, millisecondsDelay).Deconstruct(
                                                                                            out cancellationToken);
    }
}
