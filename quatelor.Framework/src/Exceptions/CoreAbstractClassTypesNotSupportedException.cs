using System;
using System.Globalization;

using quatelor.Framework.Helpers;
using quatelor.Framework.Resources;

namespace quatelor.Framework.Exceptions
{
    /// <summary>
    /// This class defines the exception which is thrown when attempted to use abstract class <see cref="Type"/>.
    /// </summary>
    public class CoreAbstractClassTypesNotSupportedException : Exception
    {
        /// <summary>
        /// Creates a new instance of the <see cref="CoreAbstractClassTypesNotSupportedException"/>.
        /// </summary>
        /// <typeparam name="TInstance">The Type causing the exception.</typeparam>
        public static CoreAbstractClassTypesNotSupportedException Create<TInstance>()
        {
            // typeof(TInstance) is never null, so the factory cannot hit the null check in
            // FormatMessage.
            return new CoreAbstractClassTypesNotSupportedException(typeof(TInstance));
        }

        /// <summary>
        /// Creates a new instance of the <see cref="CoreAbstractClassTypesNotSupportedException"/>.
        /// </summary>
        /// <typeparam name="TInstance">The Type causing the exception.</typeparam>
        /// <param name="innerException">
        /// The exception instance that caused the current exception.
        /// </param>
        public static CoreAbstractClassTypesNotSupportedException Create<TInstance>(Exception innerException)
        {
            // Same as the other factory, with the inner exception passed through.
            return new CoreAbstractClassTypesNotSupportedException(typeof(TInstance), innerException);
        }

        /// <summary>
        /// Unlike the collection exceptions there is no fallback text; a null type throws
        /// ArgumentNullException while the constructor is still running.
        /// </summary>
        private static string FormatMessage(Type type)
        {
            // This throw happens inside the base-constructor argument, so the caller receives
            // ArgumentNullException in place of this exception.
            if (type == null)
                throw new ArgumentNullException(nameof(type));
            else
                return string.Format(CultureInfo.CurrentCulture, CoreErrorMessages.AbstractClassTypesNotSupported_Format, CorePrettierNameHelper.ToPrettierString(type));
        }

        /// <summary>
        /// Gets the type causing this instance of <see cref="CoreAbstractClassTypesNotSupportedException"/>.
        /// </summary>
        /// <value>The type causing this instance of <see cref="CoreAbstractClassTypesNotSupportedException"/>.</value>
        public Type Type { get; }

        /// <summary>
        /// Creates a new instance of the <see cref="CoreAbstractClassTypesNotSupportedException"/> class with a specified error reference.
        /// </summary>
        /// <param name="type">The type causing this instance of <see cref="CoreAbstractClassTypesNotSupportedException"/>.</param>
        public CoreAbstractClassTypesNotSupportedException(Type type) : base(FormatMessage(type))
        {
            // Reached only with a non-null type, because FormatMessage already rejected null.
            Type = type;
        }

        /// <summary>
        /// Creates a new instance of the <see cref="CoreAbstractClassTypesNotSupportedException"/> class with a specified error reference and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="type">The type causing this instance of <see cref="CoreAbstractClassTypesNotSupportedException"/>.</param>
        /// <param name="innerException">The exception that is the cause of the current exception, or a null reference (<see langword="Nothing" /> in Visual Basic) if no inner exception is specified.</param>
        public CoreAbstractClassTypesNotSupportedException(Type type, Exception innerException) : base(FormatMessage(type), innerException)
        {
            // Non-null here for the same reason.
            Type = type;
        }
    }
}
