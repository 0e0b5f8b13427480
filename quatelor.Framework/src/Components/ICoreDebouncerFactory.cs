/*
 * Declares a debouncer factory taking a callback, a delay, an optional nullable maxDelay and an
 * optional dispatcher.
 */
using quatelor.Framework.MemberTemplates;
using quatelor.Framework.Models;
using System;

namespace quatelor.Framework.Components
{
    /// <summary>
    /// Core Service
    /// </summary>
    public interface ICoreDebouncerFactory
    {
        ICoreDebouncer CreateDebouncer(Action callback, TimeSpan delay, NCObject p2 = null, TimeSpan? maxDelay = null, ICoreDispatcher dispatcher = null);
    }
}
