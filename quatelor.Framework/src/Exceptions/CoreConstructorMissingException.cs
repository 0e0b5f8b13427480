using System;
using System.Globalization;

using quatelor.Framework.Helpers;
using quatelor.Framework.Resources;

namespace quatelor.Framework.Exceptions
{
    /// <summary>
    /// This class defines the exception which is thrown when a required constructor of a <see cref="Type"/> is missing.
    /// </summary>
    public class CoreConstructorMissingException : NotSupportedException
    {
        /// <summary>
        /// Unlike the type-not-supported exceptions, a null type is allowed here and selects the
        /// generic constructor-missing text.
        /// </summary>
        private static string FormatMessage(Type type)
        {
            // This branch also serves the parameterless constructors, which pass null explicitly.
            if (type == null)
                return CoreErrorMessages.ConstructorMissing;
            else
                return string.Format(CultureInfo.CurrentCulture, CoreErrorMessages.ConstructorMissing_Type_Format, CorePrettierNameHelper.ToPrettierString(type));
        }

        /// <summary>
        /// Gets the type causing this instance of <see cref="CoreConstructorMissingException"/>.
        /// </summary>
        /// <value>The type causing this instance of <see cref="CoreConstructorMissingException"/>.</value>
        public Type Type { get; }

        /// <summary>
        /// Creates a new instance of the <see cref="CoreConstructorMissingException"/> class with a specified error reference.
        /// </summary>
        /// <param name="type">The type causing this instance of <see cref="CoreConstructorMissingException"/>.</param>
        public CoreConstructorMissingException(Type type) : base(FormatMessage(type))
        {
            // May be null when the generic message was used.
            Type = type;
        }

        /// <summary>
        /// Creates a new instance of the <see cref="CoreConstructorMissingException"/> class with a specified error reference and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="type">The type causing this instance of <see cref="CoreConstructorMissingException"/>.</param>
        /// <param name="internalException">The exception that is the cause of the current exception, or a null reference (<see langword="Nothing" /> in Visual Basic) if no inner exception is specified.</param>
        public CoreConstructorMissingException(Type type, Exception internalException) : base(FormatMessage(type), internalException)
        {
            // Same nullable storage as the single-argument constructor.
            Type = type;
        }

        /// <summary>
        /// Creates a new instance of the <see cref="CoreConstructorMissingException"/> class with a specified error reference.
        /// </summary>
        public CoreConstructorMissingException() : base(FormatMessage(null))
        {
        }

        /// <summary>
        /// Creates a new instance of the <see cref="CoreConstructorMissingException"/> class with a specified error reference and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="internalException">The exception that is the cause of the current exception, or a null reference (<see langword="Nothing" /> in Visual Basic) if no inner exception is specified.</param>
        public CoreConstructorMissingException(Exception internalException) : base(FormatMessage(null), internalException)
        {
        }
    }
}
