/*
 * Declares event factories in five kinds: non-generic by handler Type, plain, typed by TEventArgs,
 * asynchronous, and asynchronous typed. Each kind has three overloads: no arguments, a
 * CoreEventOptions object, or loose parameters where isThreadSafe defaults to true and
 * implementation to eCoreEventImplementation.Weak.
 */
using quatelor.Framework.Enums;
using quatelor.Framework.Models;
using System;

namespace quatelor.Framework.Components
{
    /// <summary>
    /// Core Service
    /// </summary>
    public interface ICoreEventFactory
    {
        ICoreNonGenericEvent CreateEvent(Type typeOfHandler);
        ICoreNonGenericEvent CreateEvent(Type typeOfHandler, CoreEventOptions options);
        ICoreNonGenericEvent CreateEvent(Type typeOfHandler, NCObject p1 = null, bool isThreadSafe = true, eCoreEventImplementation implementation = eCoreEventImplementation.Weak);

        /// <summary>
        /// A call with no arguments binds to the parameterless CreateEvent, not the all-default
        /// overload, because C# prefers a candidate that omits no optional parameters. The loose
        /// form is chosen only when at least one of its arguments is given, e.g.
        /// CreateEvent(isThreadSafe: false), and the same holds for every kind, including
        /// CreateEvent(typeOfHandler).
        /// </summary>
        ICoreEvent CreateEvent();
        ICoreEvent CreateEvent(CoreEventOptions options);
        ICoreEvent CreateEvent(NCObject p0 = null, bool isThreadSafe = true, eCoreEventImplementation implementation = eCoreEventImplementation.Weak);

        ICoreEvent<TEventArgs> CreateEvent<TEventArgs>();
        ICoreEvent<TEventArgs> CreateEvent<TEventArgs>(CoreEventOptions options);
        ICoreEvent<TEventArgs> CreateEvent<TEventArgs>(NCObject p0 = null, bool isThreadSafe = true, eCoreEventImplementation implementation = eCoreEventImplementation.Weak);

        ICoreAsyncEvent CreateAsyncEvent();
        ICoreAsyncEvent CreateAsyncEvent(CoreEventOptions options);
        ICoreAsyncEvent CreateAsyncEvent(NCObject p0 = null, bool isThreadSafe = true, eCoreEventImplementation implementation = eCoreEventImplementation.Weak);

        ICoreAsyncEvent<TEventArgs> CreateAsyncEvent<TEventArgs>();
        ICoreAsyncEvent<TEventArgs> CreateAsyncEvent<TEventArgs>(CoreEventOptions options);
        ICoreAsyncEvent<TEventArgs> CreateAsyncEvent<TEventArgs>(NCObject p0 = null, bool isThreadSafe = true, eCoreEventImplementation implementation = eCoreEventImplementation.Weak);
    }
}
