using System;
using System.Collections.Generic;
using System.Globalization;

using quatelor.Framework.Helpers;
using quatelor.Framework.Resources;

namespace quatelor.Framework.Exceptions
{
    /// <summary>
    ///     This class represents the exception which is thrown when key is not found.
    /// </summary>
    /// <seealso cref="System.Collections.Generic.KeyNotFoundException"/>
    public class CoreKeyNotFoundException : KeyNotFoundException
    {
        /// <summary>
        /// Chooses between three texts: none for null, a type-specific pattern for Type values, and
        /// a general pattern that formats any other reference.
        /// </summary>
        private static string FormatMessage(object reference)
        {
            // A null key still gives a usable message rather than a format with an empty slot.
            if (reference == null)
                return CoreErrorMessages.KeyNotFound;

            // A Type goes through CorePrettierNameHelper so it reads differently from the general
            // object pattern's formatting; the text's key slot stays empty.
            if (reference is Type type)
                return string.Format(CultureInfo.CurrentCulture, CoreErrorMessages.KeyNotFound_Type_Format, CorePrettierNameHelper.ToPrettierString(type), null);

            // Any other reference is formatted by string.Format, which uses its ToString or
            // IFormattable output.
            return string.Format(CultureInfo.CurrentCulture, CoreErrorMessages.KeyNotFound_Object_Format, reference);
        }

        /// <summary>
        /// Gets the reference causing this instance of <see cref="CoreKeyNotFoundException"/>.
        /// </summary>
        /// <value>The reference causing this instance of <see cref="CoreKeyNotFoundException"/>.</value>
        public object Reference { get; }

        /// <summary>
        /// Creates a new instance of the <see cref="CoreKeyNotFoundException"/> class with a specified error reference.
        /// </summary>
        /// <param name="reference">The reference causing this instance of <see cref="CoreKeyNotFoundException"/>.</param>
        public CoreKeyNotFoundException(object reference) : base(FormatMessage(reference))
        {
            // The reference is held strongly, so it stays alive as long as the exception does.
            Reference = reference;
        }

        /// <summary>
        /// Creates a new instance of the <see cref="CoreKeyNotFoundException"/> class with a specified error reference and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="reference">The reference causing this instance of <see cref="CoreKeyNotFoundException"/>.</param>
        /// <param name="innerException">The exception that is the cause of the current exception, or a null reference (<see langword="Nothing" /> in Visual Basic) if no inner exception is specified.</param>
        public CoreKeyNotFoundException(object reference, Exception innerException) : base(FormatMessage(reference), innerException)
        {
            Reference = reference;
        }
    }
}
