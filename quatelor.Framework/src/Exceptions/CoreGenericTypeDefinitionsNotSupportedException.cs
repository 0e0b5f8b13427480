using System;
using System.Globalization;

using quatelor.Framework.Helpers;
using quatelor.Framework.Resources;

namespace quatelor.Framework.Exceptions
{
    /// <summary>
    /// This class defines the exception which is thrown when attempted to use generic type definition <see cref="Type"/>.
    /// </summary>
    public class CoreGenericTypeDefinitionsNotSupportedException : Exception
    {
        /// <summary>
        /// Creates a new instance of the <see cref="CoreGenericTypeDefinitionsNotSupportedException"/>.
        /// </summary>
        /// <typeparam name="TInstance">The Type causing the exception.</typeparam>
        public static CoreGenericTypeDefinitionsNotSupportedException Create<TInstance>()
        {
            // typeof never yields null, so this factory avoids the ArgumentNullException path.
            return new CoreGenericTypeDefinitionsNotSupportedException(typeof(TInstance));
        }

        /// <summary>
        /// Creates a new instance of the <see cref="CoreGenericTypeDefinitionsNotSupportedException"/>.
        /// </summary>
        /// <typeparam name="TInstance">The Type causing the exception.</typeparam>
        /// <param name="innerException">
        /// The exception instance that caused the current exception.
        /// </param>
        public static CoreGenericTypeDefinitionsNotSupportedException Create<TInstance>(Exception innerException)
        {
            // Same as the other factory, with the inner exception passed through.
            return new CoreGenericTypeDefinitionsNotSupportedException(typeof(TInstance), innerException);
        }

        /// <summary>
        /// A null type is rejected with ArgumentNullException; there is no generic fallback text.
        /// </summary>
        private static string FormatMessage(Type type)
        {
            // Thrown while the base-constructor argument is evaluated, so the caller receives
            // ArgumentNullException instead.
            if (type == null)
                throw new ArgumentNullException(nameof(type));
            else
                return string.Format(CultureInfo.CurrentCulture, CoreErrorMessages.GenericTypeDefinitionsNotSupported_Format, CorePrettierNameHelper.ToPrettierString(type));
        }

        /// <summary>
        /// Gets the type causing this instance of <see cref="CoreGenericTypeDefinitionsNotSupportedException"/>.
        /// </summary>
        /// <value>The type causing this instance of <see cref="CoreGenericTypeDefinitionsNotSupportedException"/>.</value>
        public Type Type { get; }

        /// <summary>
        /// Creates a new instance of the <see cref="CoreGenericTypeDefinitionsNotSupportedException"/> class with a specified error reference.
        /// </summary>
        /// <param name="type">The type causing this instance of <see cref="CoreGenericTypeDefinitionsNotSupportedException"/>.</param>
        public CoreGenericTypeDefinitionsNotSupportedException(Type type) : base(FormatMessage(type))
        {
            // Always non-null here, because null was rejected earlier.
            Type = type;
        }

        /// <summary>
        /// Creates a new instance of the <see cref="CoreGenericTypeDefinitionsNotSupportedException"/> class with a specified error reference and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="type">The type causing this instance of <see cref="CoreGenericTypeDefinitionsNotSupportedException"/>.</param>
        /// <param name="innerException">The exception that is the cause of the current exception, or a null reference (<see langword="Nothing" /> in Visual Basic) if no inner exception is specified.</param>
        public CoreGenericTypeDefinitionsNotSupportedException(Type type, Exception innerException) : base(FormatMessage(type), innerException)
        {
            // Non-null for the same reason.
            Type = type;
        }
    }
}
