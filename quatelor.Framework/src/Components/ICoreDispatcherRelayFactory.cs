/*
 * Declares factories that wrap an existing dispatcher under another priority type. The caller
 * supplies the inner dispatcher plus two converters: convertPriority maps outer priorities to
 * inner ones and convertBackPriority maps them back. The result is a dispatcher, UI dispatcher or
 * thread dispatcher typed by the outer priority.
 */
using quatelor.Framework.Enums;
using quatelor.Framework.Models;
using System;

namespace quatelor.Framework.Components
{
    /// <summary>
    /// Core Service
    /// </summary>
    public interface ICoreDispatcherRelayFactory
    {
        ICoreDispatcher<TOuterPriority> CreateDispatcherRelay<TInnerPriority, TOuterPriority>(ICoreDispatcher<TInnerPriority> innerDispatcher, Func<TOuterPriority, TInnerPriority> convertPriority, Func<TInnerPriority, TOuterPriority> convertBackPriority);

        /// <summary>
        /// The converter-free overloads fix the inner type instead. The UI relay takes an
        /// eCorePriority5 dispatcher while its generic form converts from eCoreDispatcherPriority,
        /// and the thread relay is crossed the other way, so these mappings come from the
        /// implementation.
        /// </summary>
        ICoreUIDispatcher CreateUIDispatcherRelay(ICoreDispatcher<eCorePriority5> innerDispatcher);
        ICoreUIDispatcher CreateUIDispatcherRelay<TInnerPriority>(ICoreDispatcher<TInnerPriority> innerDispatcher, Func<eCoreDispatcherPriority, TInnerPriority> convertPriority, Func<TInnerPriority, eCoreDispatcherPriority> convertBackPriority);

        ICoreThreadDispatcher CreateThreadDispatcherRelay(ICoreDispatcher<eCoreDispatcherPriority> innerDispatcher);
        ICoreThreadDispatcher CreateThreadDispatcherRelay<TInnerPriority>(ICoreDispatcher<TInnerPriority> innerDispatcher, Func<eCorePriority5, TInnerPriority> convertPriority, Func<TInnerPriority, eCorePriority5> convertBackPriority);
        ICoreThreadDispatcher<TOuterPriority> CreateThreadDispatcherRelay<TInnerPriority, TOuterPriority>(ICoreDispatcher<TInnerPriority> innerDispatcher, Func<TOuterPriority, TInnerPriority> convertPriority, Func<TInnerPriority, TOuterPriority> convertBackPriority);
    }
}
