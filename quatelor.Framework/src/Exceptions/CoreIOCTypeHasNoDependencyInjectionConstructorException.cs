/*
 * Exception for a type that has no dependency-injection constructor. The message is built from a
 * format resource and the type's display string, and the type is kept in Type. The generic Create
 * helpers pass typeof(TInstance) to the constructors.
 */
using System;
using System.Globalization;
using quatelor.Framework.Helpers;
using quatelor.Framework.Resources;


namespace quatelor.Framework.Exceptions
{
    public class CoreIOCTypeHasNoDependencyInjectionConstructorException : Exception
    {
        /// <summary>
        /// Runs inside the base constructor call, so a null type throws ArgumentNullException
        /// before any Type is stored. Formatting uses the current culture.
        /// </summary>
        private static string FormatMessage(Type type)
        {

            if (type is null)
            {
                throw new ArgumentNullException(nameof(type));
            }


            return String.Format(CultureInfo.CurrentCulture,
                                 CoreIOCErrorMessages.NoDependencyInjectionConstructorFound_Format,
                                 type.ToPrettierString());
        }


        /// <summary>
        /// For example, Create&lt;Foo&gt;() is the same as constructing the exception with
        /// typeof(Foo).
        /// </summary>
        public static CoreIOCTypeHasNoDependencyInjectionConstructorException Create<TInstance>()
        {

            return new CoreIOCTypeHasNoDependencyInjectionConstructorException(typeof(TInstance));
        }


        public static CoreIOCTypeHasNoDependencyInjectionConstructorException Create<TInstance>(Exception innerException)
        {

            return new CoreIOCTypeHasNoDependencyInjectionConstructorException(typeof(TInstance),
                                                                               innerException);
        }


        /// <summary>
        /// The same type that was formatted into the message.
        /// </summary>
        public Type Type { get; }


        public CoreIOCTypeHasNoDependencyInjectionConstructorException(Type type)
            : base(FormatMessage(type))
        {

            Type = type;
        }


        public CoreIOCTypeHasNoDependencyInjectionConstructorException(Type type,
                                                                       Exception innerException)
            : base(FormatMessage(type),
                   innerException)
        {

            Type = type;
        }
    }
}
