using System;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.CompilerServices;

using quatelor.Framework.Resources;
using quatelor.Framework.Helpers;

using JetBrains.Annotations;

namespace quatelor.Framework.Exceptions
{
    /// <summary>
    /// This class is used to represent exceptions thrown
    /// when an invalid method is called.
    /// </summary>
    /// <seealso cref="InvalidOperationException"/>
    public class CoreInvalidOperationException : InvalidOperationException
    {
        /// <summary>
        /// Exactly one slot of the tuple is set, depending on the target's kind; the others stay
        /// null.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly (string objectOrMemberName, Type typeOrMember, object valueOrMember, WeakReference objectOrMember) _target;

        /// <summary>
        /// A WeakReference target is unwrapped first. If its target has been collected, the message
        /// names object as the type.
        /// </summary>
        private static string FormatMessage(object target, string callerMemberName)
        {
            if (target == null)
                throw new ArgumentNullException(nameof(target));

            // Unwrapping before the switch reports the referenced object's type rather than
            // WeakReference.
            if (target is WeakReference reference)
                target = reference.Target;

            Type targetType;

            switch (target)
            {
                // A string is treated as a member or object name, so the message reports the
                // string type instead of using its text.
                case string _:
                    targetType = typeof(string);
                    break;

                case Type type:
                    targetType = type;
                    break;

                // Reached only from a dead WeakReference, because a null target was rejected
                // above.
                case null:
                    targetType = typeof(object);
                    break;

                default:
                    targetType = target.GetType();
                    break;
            }

            return string.Format(CultureInfo.CurrentCulture, CoreErrorMessages.InvalidOperation_Format, callerMemberName, CorePrettierNameHelper.ToPrettierString(targetType));
        }

        /// <summary>
        /// Strings and Types are kept strongly, and value types are boxed and kept. Other objects
        /// are kept weakly, so the exception does not keep them alive.
        /// </summary>
        private static (string objectOrMemberName, Type typeOrMember, object valueOrMember, WeakReference objectOrMember) WrapTarget(object target)
        {
            switch (target)
            {
                case string name:
                    return (name, null, null, null);

                case Type type:
                    return (null, type, null, null);
            }

            // Boxed value types are stored directly, because a weak reference to a fresh box could
            // be collected at any time.
            if (target.GetType().IsValueType)
                return (null, null, target, null);
            else
                return (null, null, null, target as WeakReference ?? new WeakReference(target));
        }

        /// <summary>
        /// Gets the reference causing this instance of <see cref="CoreInvalidOperationException"/>.
        /// </summary>
        /// <value>
        /// The reference causing this instance of <see cref="CoreInvalidOperationException"/>.
        /// </value>
        public object Target
        {
            get
            {
                // Returns whichever slot was set. A weakly held object that has been collected
                // gives null.
                return (object)_target.objectOrMemberName ?? _target.typeOrMember ?? _target.valueOrMember ?? _target.objectOrMember?.Target;
            }
        }

        /// <summary>
        /// Gets the name of method, property or event which caused this instance of <see cref="CoreInvalidOperationException"/>.
        /// </summary>
        /// <value>
        /// The name of method, property or event which caused this instance of <see cref="CoreInvalidOperationException"/>.
        /// </value>
        public string CallerMemberName { get; }

        /// <summary>
        /// Creates a new instance of the <see cref="CoreInvalidOperationException"/>.
        /// </summary>
        /// <param name="target">The reference causing this instance of <see cref="CoreInvalidOperationException"/>.</param>
        /// <param name="callerMemberName">The name of method, property or event which caused this instance of <see cref="CoreInvalidOperationException"/>.</param>
        public CoreInvalidOperationException([NotNull] object target, [NotNull][CallerMemberName] string callerMemberName = null)
            : base(FormatMessage(target, callerMemberName))
        {
            // Runs after FormatMessage, so a null target has already thrown and target.GetType()
            // in WrapTarget is safe.
            _target = WrapTarget(target);
            // Filled by the compiler with the calling member's name when the caller omits it.
            CallerMemberName = callerMemberName;
        }

        /// <summary>
        /// Creates a new instance of the <see cref="CoreInvalidOperationException"/>.
        /// </summary>
        /// <param name="target">The reference causing this instance of <see cref="CoreInvalidOperationException"/>.</param>
        /// <param name="callerMemberName">The name of method, property or event which caused this instance of <see cref="CoreInvalidOperationException"/>.</param>
        /// <param name="innerException">
        ///     The exception instance that caused the current exception.
        /// </param>
        public CoreInvalidOperationException([NotNull] object target, [NotNull] Exception innerException, [NotNull][CallerMemberName] string callerMemberName = null)
            : base(FormatMessage(target, callerMemberName), innerException)
        {
            _target = WrapTarget(target);
            CallerMemberName = callerMemberName;
        }
    }
}
