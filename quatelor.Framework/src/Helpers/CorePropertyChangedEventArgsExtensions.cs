using JetBrains.Annotations;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using quatelor.Framework.Helpers;

namespace quatelor.Framework.Helpers
{
    /// <summary>
    /// Class CorePropertyChangedEventArgsExtensions.
    /// </summary>
    [PublicAPI]
    public static class CorePropertyChangedEventArgsExtensions
    {
        /// <summary>
        /// Returns the specified object exposed as a <see cref="DataErrorsChangedEventArgs"/>
        /// </summary>
        /// <param name="e">The instance.</param>
        /// <returns><see cref="DataErrorsChangedEventArgs"/> instance, or null if instance was null</returns>
        [return: NotNullIfNotNull("e")]
        public static DataErrorsChangedEventArgs? ToDataErrorsChangedEventArgs(this PropertyChangedEventArgs? e) =>
            e == null ? null : CoreDataErrorsChangedEventArgsHelper.GetShared(e.PropertyName);
    }
}
