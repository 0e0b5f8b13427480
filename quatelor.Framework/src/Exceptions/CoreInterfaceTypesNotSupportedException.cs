using System;
using System.Globalization;

using quatelor.Framework.Helpers;
using quatelor.Framework.Resources;

namespace quatelor.Framework.Exceptions
{
    /// <summary>
    /// This class defines the exception which is thrown when attempted to use interface <see cref="Type"/>.
    /// </summary>
    public class CoreInterfaceTypesNotSupportedException : Exception
    {
        /// <summary>
        /// A null type throws ArgumentNullException; there is no generic text for this exception.
        /// </summary>
        private static string FormatMessage(Type type)
        {
            // Thrown during base-constructor argument evaluation, so the caller receives
            // ArgumentNullException instead.
            if (type == null)
                throw new ArgumentNullException(nameof(type));
            else
                return string.Format(CultureInfo.CurrentCulture, CoreErrorMessages.InterfaceTypesNotSupported_Format, CorePrettierNameHelper.ToPrettierString(type));
        }

        /// <summary>
        /// Gets the type causing this instance of <see cref="CoreInterfaceTypesNotSupportedException"/>.
        /// </summary>
        /// <value>The type causing this instance of <see cref="CoreInterfaceTypesNotSupportedException"/>.</value>
        public Type Type { get; }

        /// <summary>
        /// Creates a new instance of the <see cref="CoreInterfaceTypesNotSupportedException"/>.
        /// </summary>
        /// <typeparam name="TInstance">The Type causing the exception.</typeparam>
        public static CoreInterfaceTypesNotSupportedException Create<TInstance>()
        {
            // typeof(TInstance) is never null, so the factory cannot fail the null check.
            return new CoreInterfaceTypesNotSupportedException(typeof(TInstance));
        }

        /// <summary>
        /// Creates a new instance of the <see cref="CoreInterfaceTypesNotSupportedException"/>.
        /// </summary>
        /// <typeparam name="TInstance">The Type causing the exception.</typeparam>
        /// <param name="innerException">
        /// The exception instance that caused the current exception.
        /// </param>
        public static CoreInterfaceTypesNotSupportedException Create<TInstance>(Exception innerException)
        {
            return new CoreInterfaceTypesNotSupportedException(typeof(TInstance), innerException);
        }

        /// <summary>
        /// Creates a new instance of the <see cref="CoreInterfaceTypesNotSupportedException"/> class with a specified error message.
        /// </summary>
        /// <param name="type">The type causing this instance of <see cref="CoreInterfaceTypesNotSupportedException"/>.</param>
        public CoreInterfaceTypesNotSupportedException(Type type) : base(FormatMessage(type))
        {
            // Always non-null here.
            Type = type;
        }

        /// <summary>
        /// Creates a new instance of the <see cref="CoreInterfaceTypesNotSupportedException"/> class with a specified error message and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="type">The type causing this instance of <see cref="CoreInterfaceTypesNotSupportedException"/>.</param>
        /// <param name="innerException">The exception that is the cause of the current exception, or a null reference (<see langword="Nothing" /> in Visual Basic) if no inner exception is specified.</param>
        public CoreInterfaceTypesNotSupportedException(Type type, Exception innerException) : base(FormatMessage(type), innerException)
        {
            Type = type;
        }
    }
}
