/*
 * Turns any object into a string: null stays null, strings come back as they are, and formattable
 * values use a format string when one is given. Everything else falls back to parameterless
 * ToString, run under the requested culture when one is passed. The format comes from a string
 * parameter first, then from the Format property.
 */
using System;
using System.Globalization;

namespace quatelor.Framework.ValueConverters
{
    /// <summary>
    /// Contains an <see cref="object" /> value converter that converts to <see cref="string" />.
    /// </summary>
    /// <seealso cref="Framework.ValueConverters.CoreValueConverter{System.Object,System.String}" />
    /// <seealso cref="Framework.ValueConverters.ICoreObjectToStringConverter" />
    public sealed class CoreObjectToStringConverter
        : CoreValueConverter<object, string>, ICoreObjectToStringConverter
    {
        #region Public Properties (Implementation of interface ICoreObjectToStringConverter)

        /// <inheritdoc />
        public string Format { get; set; }
        
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CoreObjectToStringConverter"/> class.
        /// </summary>
        public CoreObjectToStringConverter()
        {
            // Initialize default values:
            Format = null;
        }

        #endregion

        #region Public Methods (Implementation of abstract methods)

        /// <inheritdoc />
        public override string Convert(object value,
			CultureInfo culture = null, object parameter = null)
        {
            switch (value)
            {
                case null:
                    return null;

                case string s:
                    return s;

                case IFormattable f:
                    var format = parameter as string ?? Format;
                    if (format != null)
                    {
                        try
                        {
                            // Without a culture, the current culture is used. Example: 3.5 with
                            // format "F2" and culture de-DE gives "3,50".
                            var provider = culture ?? CurrentCulture();
                            return f.ToString(format, provider);
                        }
                        catch (FormatException)
                        {
                            // ignore error, use default formatting
                        }
                    }
                    // An invalid format throws FormatException, which is swallowed so the value
                    // still reaches the default path below. IFormattable values with no format go
                    // there as well.
                    break;
            }

            // Parameterless ToString can only read the thread culture, so the culture is set on
            // the current thread for the call. It is restored in the finally block even if
            // ToString throws.
            if (!(culture is null))
            {
                // take care of special case, this cannot be handled via IFormatProvider
                var t = System.Threading.Thread.CurrentThread;
                // Tells the host that the culture swap is a region where a thread abort or
                // unhandled exception could affect other tasks.
                System.Threading.Thread.BeginCriticalRegion();
                try
                {
                    var previousCulture = t.CurrentCulture;
                    t.CurrentCulture = culture;
                    try
                    {
                        return value.ToString();
                    }
                    finally
                    {
                        t.CurrentCulture = previousCulture;
                    }
                }
                finally
                {
                    System.Threading.Thread.EndCriticalRegion();
                }
            }

            // Reached only when no culture was given, so ToString uses whatever culture the thread
            // already has.
            return value.ToString();
        }

        #endregion
    }
}
