using System;
using System.Globalization;

using quatelor.Framework.Helpers;
using quatelor.Framework.Resources;

using JetBrains.Annotations;

namespace quatelor.Framework.Exceptions
{
    /// <summary>
    /// This class defines the exception which is thrown when executed resume method without any earlier suspend call.
    /// </summary>
    public class CoreCallResumeWithoutSuspendException : NotSupportedException
    {
        /// <summary>
        /// Null target throws ArgumentNullException during construction. A Type target is shown as
        /// itself; any other object is shown by its runtime type.
        /// </summary>
        private static string FormatMessage(object target, string suspendMethodName, string resumeMethodName)
        {
            // Thrown inside the base-constructor argument, so the caller receives
            // ArgumentNullException instead.
            if (target == null)
                throw new ArgumentNullException(nameof(target));
            else
                return string.Format(CultureInfo.CurrentCulture, CoreErrorMessages.CallingResumeWithoutSuspend_Format, suspendMethodName, resumeMethodName, CorePrettierNameHelper.ToPrettierString(target as Type ?? target.GetType()));
        }

        /// <summary>
        ///     Creates a new instance of the <see cref="CoreCallResumeWithoutSuspendException"/>.
        /// </summary>
        /// <param name="target">
        ///     The instance or type that caused the error.
        /// </param>
        /// <param name="suspendMethodName">
        ///     The optional name of method which starts lock, defaults to "Suspend".
        /// </param>
        /// <param name="resumeMethodName">
        ///     The optional name of method which ends lock, defaults to "Resume".
        /// </param>
        public CoreCallResumeWithoutSuspendException([NotNull] object target, [NotNull] string suspendMethodName = "Suspend", [NotNull] string resumeMethodName = "Resume")
            : base(FormatMessage(target, suspendMethodName, resumeMethodName))
        {
        }

        /// <summary>
        ///     Creates a new instance of the <see cref="CoreCallResumeWithoutSuspendException"/>.
        /// </summary>
        /// <param name="target">
        ///     The instance or type that caused the error.
        /// </param>
        /// <param name="innerException">
        ///     The exception instance that caused the current exception.
        /// </param>
        /// <param name="suspendMethodName">
        ///     The optional name of method which starts lock, defaults to "Suspend".
        /// </param>
        /// <param name="resumeMethodName">
        ///     The optional name of method which ends lock, defaults to "Resume".
        /// </param>
        public CoreCallResumeWithoutSuspendException([NotNull] object target, [NotNull] Exception innerException, [NotNull] string suspendMethodName = "Suspend", [NotNull] string resumeMethodName = "Resume")
            : base(FormatMessage(target, suspendMethodName, resumeMethodName), innerException)
        {
        }
    }
}
