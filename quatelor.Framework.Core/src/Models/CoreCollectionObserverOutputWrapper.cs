/*
 * Holds shared PropertyChangedEventArgs for Count and IsEmpty, each fetched once from
 * CorePropertyChangedEventArgsHelper.GetShared, so notifications for those properties can reuse
 * one instance instead of allocating new arguments.
 */
#nullable enable
using quatelor.Framework.Helpers;
using System.ComponentModel;

namespace quatelor.Framework.Models
{
    internal static class CoreCollectionObserverOutputWrapper
    {
        #region PropertyChangedEventArgs (Shared)

        internal static readonly PropertyChangedEventArgs CountPropertyChangedEventArgs = CorePropertyChangedEventArgsHelper.GetShared("Count");
        internal static readonly PropertyChangedEventArgs IsEmptyPropertyChangedEventArgs = CorePropertyChangedEventArgsHelper.GetShared("IsEmpty");

        #endregion
    }
}
