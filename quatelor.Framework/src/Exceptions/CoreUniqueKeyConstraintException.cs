using System;
using System.Collections.Generic;
using System.Globalization;

using quatelor.Framework.Helpers;
using quatelor.Framework.Resources;

namespace quatelor.Framework.Exceptions
{
    /// <summary>
    ///     This class represents the exception which is thrown when key is not unique.
    /// </summary>
    /// <seealso cref="System.Collections.Generic.KeyNotFoundException"/>
    public class CoreUniqueKeyConstraintException : KeyNotFoundException
    {
        /// <summary>
        /// Same three-way choice as for a missing key: a null reference, a Type shown with its
        /// prettier name, and any other object formatted directly.
        /// </summary>
        private static string FormatMessage(object reference)
        {
            // A null reference gets the plain constraint text instead of a pattern with an empty
            // slot.
            if (reference == null)
                return CoreErrorMessages.UniqueKeyConstraint;

            // Types get the type-specific pattern and the prettier-name rendering.
            if (reference is Type type)
                return string.Format(CultureInfo.CurrentCulture, CoreErrorMessages.UniqueKeyConstraint_Type_Format, CorePrettierNameHelper.ToPrettierString(type));

            // Every other value, strings included, goes through the object pattern and is rendered
            // by string.Format.
            return string.Format(CultureInfo.CurrentCulture, CoreErrorMessages.UniqueKeyConstraint_Object_Format, reference);
        }

        /// <summary>
        /// Gets the reference causing this instance of <see cref="CoreUniqueKeyConstraintException"/>.
        /// </summary>
        /// <value>The reference causing this instance of <see cref="CoreUniqueKeyConstraintException"/>.</value>
        public object Reference { get; }

        /// <summary>
        /// Creates a new instance of the <see cref="CoreUniqueKeyConstraintException"/> class with a specified error reference.
        /// </summary>
        /// <param name="reference">The reference causing this instance of <see cref="CoreUniqueKeyConstraintException"/>.</param>
        public CoreUniqueKeyConstraintException(object reference) : base(FormatMessage(reference))
        {
            // The reference is kept strongly for the exception's lifetime. The base class stays
            // KeyNotFoundException, so catch blocks for that type also catch this one.
            Reference = reference;
        }

        /// <summary>
        /// Creates a new instance of the <see cref="CoreUniqueKeyConstraintException"/> class with a specified error reference and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="reference">The reference causing this instance of <see cref="CoreUniqueKeyConstraintException"/>.</param>
        /// <param name="innerException">The exception that is the cause of the current exception, or a null reference (<see langword="Nothing" /> in Visual Basic) if no inner exception is specified.</param>
        public CoreUniqueKeyConstraintException(object reference, Exception innerException) : base(FormatMessage(reference), innerException)
        {
            Reference = reference;
        }
    }
}
