/*
 * Cancellation exception for a task, built on the framework's operation-cancelled exception. The
 * public constructors format a message from the caller member name and the target's type, while
 * the protected ones let subclasses supply their own message. The target, token and caller name
 * are passed through to the base in every case.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using quatelor.Framework.Resources;


namespace quatelor.Framework.Exceptions
{
    public class CoreTaskCancelledException : CoreOperationCancelledException
    {
        /// <summary>
        /// A Type target is used as is, and any other object is replaced by its runtime type, so a
        /// target of typeof(Foo) and an instance of Foo both report Foo. A null target throws
        /// ArgumentNullException during the base call.
        /// </summary>
        private static new String FormatMessage(Object target,
                                                String callerMemberName)
        {

            if (target is null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            Type type = (target as Type) ?? target.GetType();


            return String.Format(CultureInfo.CurrentCulture,
                                 CoreErrorMessages.TaskCancelled_Format,
                                 callerMemberName,
                                 type);
        }


        /// <summary>
        /// CallerMemberName fills callerMemberName with the calling member's name when the argument
        /// is omitted, so the message names the member that created the exception.
        /// </summary>
        public CoreTaskCancelledException(Object target,
                                          Object token = null,
                                          [CallerMemberName] String callerMemberName = null)
            : base(target,
                   FormatMessage(target, callerMemberName),
                   token,
                   callerMemberName)
        {
        }


        public CoreTaskCancelledException(Object target,
                                          Exception innerException,
                                          Object token = null,
                                          [CallerMemberName] String callerMemberName = null)
            : base(target,
                   FormatMessage(target, callerMemberName),
                   innerException,
                   token,
                   callerMemberName)
        {
        }


        protected CoreTaskCancelledException(Object target,
                                             String message,
                                             Object token = null,
                                             String callerMemberName = null)
            : base(target,
                message,
                token,
                callerMemberName)
        {
        }


        /// <summary>
        /// Protected so that subclasses can supply their own message text while keeping the same
        /// target, token and caller details.
        /// </summary>
        protected CoreTaskCancelledException(Object target,
                                             String message,
                                             Exception innerException,
                                             Object token = null,
                                             String callerMemberName = null)
            : base(target,
                   message,
                   innerException,
                   token,
                   callerMemberName)
        {
        }
    }
}
