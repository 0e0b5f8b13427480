/*
 * Holds the event-argument objects that BaseCollection's flush raises again and again: one Reset
 * args and one PropertyChangedEventArgs each for Capacity, Count, IsEmpty and IsFull. Being static
 * readonly, each one is built once and then reused by every collection, so no notification
 * allocates new args.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using quatelor.Framework.Components;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Helpers;
using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework.Models
{
    internal static partial class CoreObservableCollection
    {
        #region Claim shared instances

        /// <summary>
        /// Each of these fields is hidden from the debugger's variable windows, so the shared
        /// instances do not show up while a collection is inspected.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly NotifyCollectionChangedEventArgs DefaultResetEventArgs = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset);
        /// <summary>
        /// Property names come from nameof on the read-only interface, so renaming a property there
        /// keeps these args naming the right member.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly PropertyChangedEventArgs CapacityPropertyChangedEventArgs = CorePropertyChangedEventArgsHelper.GetShared(nameof(ICoreReadOnlyObservableCollection<object>.Capacity));
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly PropertyChangedEventArgs CountPropertyChangedEventArgs = CorePropertyChangedEventArgsHelper.GetShared(nameof(ICoreReadOnlyObservableCollection<object>.Count));
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly PropertyChangedEventArgs IsEmptyPropertyChangedEventArgs = CorePropertyChangedEventArgsHelper.GetShared(nameof(ICoreReadOnlyObservableCollection<object>.IsEmpty));
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly PropertyChangedEventArgs IsFullPropertyChangedEventArgs = CorePropertyChangedEventArgsHelper.GetShared(nameof(ICoreReadOnlyObservableCollection<object>.IsFull));

        #endregion
    }
}
