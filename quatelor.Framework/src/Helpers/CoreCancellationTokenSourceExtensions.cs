/*
 * Links a CancellationTokenSource parent to a child token by returning a new
 * CoreCancellationTokenRegistration, with an optional delay given as a TimeSpan or in
 * milliseconds. Unlike the token-based helpers, these make no Deconstruct call and hand out no
 * token; the caller gets the registration itself.
 */
using System;
using System.Threading;

namespace quatelor.Framework.Helpers;

public static class CoreCancellationTokenSourceExtensions
{
    public static CoreCancellationTokenRegistration Forward(this CancellationTokenSource parent,
                                                            CancellationToken            child)
    {
        // ReSharper disable once HeapView.ObjectAllocation.Evident
        return new CoreCancellationTokenRegistration(parent, child);
    }

    public static CoreCancellationTokenRegistration Forward(this CancellationTokenSource parent,
                                                            CancellationToken            child,
                                                            TimeSpan                     delay)
    {
        // ReSharper disable once HeapView.ObjectAllocation.Evident
        return new CoreCancellationTokenRegistration(parent, child, delay);
    }

    /// <summary>
    /// The integer goes to the registration constructor unchanged; no range check is done here.
    /// </summary>
    public static CoreCancellationTokenRegistration Forward(this CancellationTokenSource parent,
                                                            CancellationToken            child,
                                                            int                          millisecondsDelay)
    {
        // ReSharper disable once HeapView.ObjectAllocation.Evident
        return new CoreCancellationTokenRegistration(parent, child, millisecondsDelay);
    }
}
