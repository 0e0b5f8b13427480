/*
 * Abstract base for converters that turn a list of source values into one target value. Convert is
 * left abstract, while the reverse direction is off by default: CanConvertBack reports false and
 * ConvertBack throws. The two protected helpers build the exceptions that derived converters throw
 * when a direction cannot run.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using quatelor.Framework.Exceptions;

namespace quatelor.Framework.ValueConverters
{
    /// <summary>
    /// Base of the multi-value converters: one way unless a converter overrides ConvertBack and
    /// CanConvertBack.
    /// </summary>
    public abstract class CoreMultiValueConverter<TSourceValue, TTargetValue> : ICoreMultiValueConverter<TSourceValue, TTargetValue>
    {
        public virtual bool CanConvert => true;

        public virtual bool CanConvertBack => false;

        public abstract TTargetValue Convert(IReadOnlyList<TSourceValue> value, CultureInfo culture = null, object parameter = null);

        /// <summary>
        /// The exception comes from the helper below, so its method name is ConvertBack.
        /// </summary>
        public virtual IReadOnlyList<TSourceValue> ConvertBack(TTargetValue value, CultureInfo culture = null, object parameter = null)
            => throw CreateCanNotConvertBackException();

        /// <summary>
        /// CallerMemberName fills methodName with the caller's name, and GetType() gives the
        /// concrete converter rather than this base class.
        /// </summary>
        protected Exception CreateCanNotConvertException([CallerMemberName] string methodName = null)
            => new CoreValueConverterCannotConvertException(GetType(), typeof(IReadOnlyList<TSourceValue>), typeof(TTargetValue), methodName);

        protected Exception CreateCanNotConvertBackException([CallerMemberName] string methodName = null)
            => new CoreValueConverterCannotConvertBackException(GetType(), typeof(IReadOnlyList<TSourceValue>), typeof(TTargetValue), methodName);
    }
}
