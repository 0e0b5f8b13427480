using System;

using quatelor.Framework.Resources;

namespace quatelor.Framework.Exceptions
{
    /// <summary>
    /// This class defines the exception which is thrown when a generic type definition was expected.
    /// </summary>
    public class CoreGenericTypeDefinitionExpectedException : Exception
    {
        /// <summary>
        /// Always returns the same resource text; this type carries no details.
        /// </summary>
        private static string FormatMessage()
        {
            // The text is read each time an exception is created, so it follows the resource
            // lookup at that moment.
            return CoreErrorMessages.GenericTypeDefinitionExpected;
        }

        /// <summary>
        /// Creates a new instance of the <see cref="CoreGenericTypeDefinitionExpectedException"/> class with a specified error reference.
        /// </summary>
        public CoreGenericTypeDefinitionExpectedException() : base(FormatMessage())
        {
        }

        /// <summary>
        /// Creates a new instance of the <see cref="CoreGenericTypeDefinitionExpectedException"/> class with a specified error reference and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="innerException">The exception that is the cause of the current exception, or a null reference (<see langword="Nothing" /> in Visual Basic) if no inner exception is specified.</param>
        public CoreGenericTypeDefinitionExpectedException(Exception innerException) : base(FormatMessage(), innerException)
        {
        }
    }
}
