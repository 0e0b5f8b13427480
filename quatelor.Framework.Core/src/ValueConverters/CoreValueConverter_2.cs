/*
 * Gives typed converters between TSourceValue and TTargetValue the untyped members of the base
 * class. These are type metadata cached per closed generic type, object-based ConvertObject and
 * ConvertObjectBack that check the capability flags and forward to the typed methods, and a lazily
 * built Reversed view that swaps the two directions. Derived classes implement Convert and, when
 * they can, override ConvertBack and CanConvertBack; the default ConvertBack throws. The reversed
 * view maps the base converter's cannot-convert exceptions onto the matching exceptions for its
 * own direction.
 */
using quatelor.Framework.Exceptions;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace quatelor.Framework.ValueConverters
{
    /// <summary>
    /// Abstract base class of the standard value converter of the framework.
    /// All converter classes performing conversion between two specific types are derived from this class.
    /// </summary>
    /// <typeparam name="TSourceValue">Type of the input value from which to convert.</typeparam>
    /// <typeparam name="TTargetValue">Type of the output value to which to convert.</typeparam>
    public abstract class CoreValueConverter<TSourceValue, TTargetValue>
        : CoreValueConverter, ICoreValueConverter<TSourceValue, TTargetValue>
    {
        #region Private Members

        /// <summary>
        /// Static, so each closed generic type, such as CoreValueConverter&lt;int, bool&gt;, holds
        /// its own copy, shared by all its instances.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly Type _typeOfSourceValue;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly TypeInfo _typeInfoOfSourceValue;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly Type _typeOfTargetValue;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly TypeInfo _typeInfoOfTargetValue;

        /// <summary>
        /// One reversed view per instance, created on first use; Reverse and
        /// GetReverseValueConverter both return this same object.
        /// </summary>
        private readonly Lazy<Reversed> _reverseInstance;

        #endregion

        #region Static Members

        /// <summary>
        /// Runs once per closed generic type before first use, so the property getters below only
        /// return cached values.
        /// </summary>
        static CoreValueConverter()
        {
            _typeOfSourceValue = typeof(TSourceValue);
            _typeInfoOfSourceValue = _typeOfSourceValue.GetTypeInfo();
            _typeOfTargetValue = typeof(TTargetValue);
            _typeInfoOfTargetValue = _typeOfTargetValue.GetTypeInfo();
        }

        #endregion

        #region Public Properties (Implementation of abstract methods)

        public override Type TypeOfSourceValue
        {
            get { return _typeOfSourceValue; }
        }

        public override TypeInfo TypeInfoOfSourceValue
        {
            get { return _typeInfoOfSourceValue; }
        }

        public override Type TypeOfTargetValue
        {
            get { return _typeOfTargetValue; }
        }

        public override TypeInfo TypeInfoOfTargetValue
        {
            get { return _typeInfoOfTargetValue; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Creates a new instance.
        /// </summary>
        protected CoreValueConverter()
        {
            // The lambda captures this, and the view is built at most once, on the first Reverse
            // or GetReverseValueConverter call.
            _reverseInstance = new Lazy<Reversed>(
                () => new Reversed(this));
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Creates a <see cref="CoreValueConverterCannotConvertException" /> instance.
        /// </summary>
        /// <returns>The <see cref="CoreValueConverterCannotConvertException" /> instance.</returns>
        protected Exception CreateCanNotConvertException(
            [CallerMemberName] string methodName = null)
        {
            // The exception records the concrete converter type, both generic types and the
            // calling member. CallerMemberName fills in that member when no name is passed.
            return new CoreValueConverterCannotConvertException(
                GetType(), typeof(TSourceValue), typeof(TTargetValue), methodName);
        }

        /// <summary>
        /// Creates a <see cref="CoreValueConverterCannotConvertBackException" /> instance.
        /// </summary>
        /// <returns>The <see cref="CoreValueConverterCannotConvertBackException" /> instance.</returns>
        protected Exception CreateCanNotConvertBackException(
            [CallerMemberName] string methodName = null)
        {
            return new CoreValueConverterCannotConvertBackException(
                GetType(), typeof(TSourceValue), typeof(TTargetValue), methodName);
        }

        #endregion

        #region Public Methods (Implementation of abstract methods)

        /// <inheritdoc />
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override object ConvertObject(
            object value,
			CultureInfo culture = null, object parameter = null)
        {
            // First check if the value converter is available
            if (!CanConvert)
            {
                // The untyped entry point checks the flag itself, so a derived Convert that does
                // no check of its own is still guarded on this path.
                throw CreateCanNotConvertException(nameof(ConvertObject));
            }

            // Then perform the conversion
            var typedValue = value is TSourceValue s ? s : default;
            // A value that is not a TSourceValue, null included, is replaced by
            // default(TSourceValue) rather than rejected. For example, an int converter given the
            // string "5" converts 0. The typed result is boxed on return.
            return Convert(typedValue, culture, parameter);
        }

        /// <inheritdoc />
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override object ConvertObjectBack(
            object value,
            CultureInfo culture = null, object parameter = null)
        {
            // First check if the value converter is available
            if (!CanConvertBack)
            {
                throw CreateCanNotConvertBackException(nameof(ConvertObjectBack));
            }

            // Then perform the conversion
            var typedValue = value is TTargetValue t ? t : default;
            // Same handling in the other direction: a mismatched value becomes
            // default(TTargetValue) before ConvertBack runs.
            return ConvertBack(typedValue, culture, parameter);
        }

        /// <inheritdoc />
        public abstract TTargetValue Convert(TSourceValue value,
			CultureInfo culture = null, object parameter = null);

        /// <inheritdoc />
        public virtual TTargetValue Convert(TSourceValue value)
        {
            // Passes explicit nulls so the overload with culture and parameter does the work;
            // derived classes implement only that overload.
            return Convert(value, null, null);
        }

        /// <inheritdoc />
        public virtual TSourceValue ConvertBack(TTargetValue value)
        {
            return ConvertBack(value, null, null);
        }

        /// <inheritdoc />
        public virtual TSourceValue ConvertBack(TTargetValue value,
            CultureInfo culture = null, object parameter = null)
        {
            // Default for one-way converters. Unless a subclass overrides CanConvertBack,
            // ConvertObjectBack throws before ever reaching here.
            throw CreateCanNotConvertBackException(nameof(ConvertBack));
        }

        /// <inheritdoc />
        public ICoreValueConverter<TTargetValue, TSourceValue> Reverse()
        {
            // Repeated calls return the same Reversed instance.
            return _reverseInstance.Value;
        }

        /// <inheritdoc />
        internal sealed override ICoreValueConverter GetReverseValueConverter()
        {
            return _reverseInstance.Value;
        }

        #endregion

        #region Nested Types

        /// <summary>
        /// Contains an explicitly reversed view of the instance.
        /// </summary>
        public sealed class Reversed
            : CoreValueConverter.Reversed, ICoreValueConverter<TTargetValue, TSourceValue>
        {
            #region Public Properties

            /// <summary>
            /// Gets the underlying <see cref="ICoreValueConverter{TSourceValue,TTargetValue}" />
            /// instance from which to convert back.
            /// </summary>
            public ICoreValueConverter<TSourceValue, TTargetValue> BaseConverter
            {
                // Set only in the constructor, after the null check, so it is never null.
                get;
            }

            #endregion

            #region Constructor

            /// <summary>
            /// Creates a new instance.
            /// </summary>
            /// <param name="baseConverter"> The underlying <see cref="ICoreValueConverter{TSourceValue,TTargetValue}" />
            /// instance from which to convert back.</param>
            /// <exception cref="ArgumentNullException"><paramref name="baseConverter" /> is <see langword="null" />.</exception>
            public Reversed(ICoreValueConverter<TSourceValue, TTargetValue> baseConverter)
            {
                if (baseConverter is null)
                    throw new ArgumentNullException(nameof(baseConverter));

                BaseConverter = baseConverter;
            }

            #endregion

            #region Public Methods (Implementation of abstract methods)

            /// <inheritdoc />
            public TSourceValue Convert(TTargetValue value)
            {
                return Convert(value, null, null);
            }

            /// <inheritdoc />
            public TSourceValue Convert(TTargetValue value,
                CultureInfo culture = null, object parameter = null)
            {
                // Convert on the reversed view is the base converter's ConvertBack. A
                // cannot-convert-back failure is therefore rethrown as cannot-convert for this
                // view, using the view's swapped source and target types and passing the original
                // exception along.
                try
                {
                    return BaseConverter.ConvertBack(value, culture, parameter);
                }
                catch (CoreValueConverterCannotConvertBackException exception)
                {
                    throw new CoreValueConverterCannotConvertException(
                        GetType(), TypeOfSourceValue, TypeOfTargetValue,
                        exception, nameof(Convert));
                }
            }

            /// <inheritdoc />
            public TTargetValue ConvertBack(TSourceValue value)
            {
                return ConvertBack(value, null, null);
            }

            /// <inheritdoc />
            public TTargetValue ConvertBack(TSourceValue value,
                CultureInfo culture = null, object parameter = null)
            {
                // Mirror of Convert: a cannot-convert failure of the base converter becomes
                // cannot-convert-back for this view.
                try
                {
                    return BaseConverter.Convert(value, culture, parameter);
                }
                catch (CoreValueConverterCannotConvertException exception)
                {
                    throw new CoreValueConverterCannotConvertBackException(
                        GetType(), TypeOfSourceValue, TypeOfTargetValue,
                        exception, nameof(ConvertBack));
                }
            }

            /// <inheritdoc />
            protected override ICoreValueConverter GetBaseConverter()
            {
                // Lets the untyped members inherited from CoreValueConverter.Reversed, such as the
                // types, the flags and ConvertObject, forward to the base converter.
                return BaseConverter;
            }

            /// <summary>
            /// Reversing a reversed view returns the original converter rather than a new wrapper,
            /// so x.Reverse().Reverse() is x itself.
            /// </summary>
            ICoreValueConverter<TSourceValue, TTargetValue> ICoreValueConverter<TTargetValue, TSourceValue>.Reverse()
            {
                return BaseConverter;
            }

            #endregion
        }

        #endregion
    }
}
