/*
 * Maps a boolean onto one of two configurable target values. When those two values differ under
 * the configured equality comparer, it also maps a target value back to a boolean. The generic
 * class holds the pair and recomputes the convert-back flag whenever either value is set through
 * its property. The non-generic class only fixes the target type to object and passes its
 * arguments on.
 */
using System.Collections.Generic;

namespace quatelor.Framework.ValueConverters
{
    public sealed class CoreBooleanConverter : CoreBooleanConverter<object>, ICoreBooleanConverter
    {
        [Attributes.CoreIOCConstructor]
        public CoreBooleanConverter()
        {
        }

        public CoreBooleanConverter(object trueValue, object falseValue, IEqualityComparer<object>? targetValueComparer = null) :
            base(trueValue, falseValue, targetValueComparer)
        {
        }
    }
    public class CoreBooleanConverter<TTargetValue> : CoreValueConverter<bool, TTargetValue>, ICoreBooleanConverter<TTargetValue>
    {
        #region Fields

        private TTargetValue _trueValue;
        private TTargetValue _falseValue;
        /// <summary>
        /// Cached result of comparing the two target values. It is false whenever they are equal,
        /// since a shared value could not tell true from false on the way back.
        /// </summary>
        private bool _canConvertBack;

        #endregion

        #region Constructors

        public CoreBooleanConverter(TTargetValue trueValue, TTargetValue falseValue, IEqualityComparer<TTargetValue>? targetValueComparer = null)
        {
            _trueValue = trueValue;
            _falseValue = falseValue;
            // The comparer must be assigned before UpdateCanConverterBack runs, because that
            // method compares through TargetValueComparer.
            TargetValueComparer = targetValueComparer ?? EqualityComparer<TTargetValue>.Default;
            UpdateCanConverterBack(trueValue, falseValue);
        }
        /// <summary>
        /// Both targets start as default and so compare equal, leaving CanConvertBack false until
        /// one of them changes; for int both are 0, and setting TrueValue to 1 enables
        /// convert-back.
        /// </summary>
        [Attributes.CoreIOCConstructor]
        public CoreBooleanConverter() : this(default!, default!)
        {
        }

        #endregion

        #region Initialization-methods

        private void OnTrueValueChanged(TTargetValue newValue)
        {
            UpdateCanConverterBack(newValue, FalseValue);
        }
        private void OnFalseValueChanged(TTargetValue newValue)
        {
            UpdateCanConverterBack(TrueValue, newValue);
        }

        #endregion

        #region ICoreBooleanConverter members

        public sealed override bool CanConvert => true;

        public sealed override bool CanConvertBack => _canConvertBack;

        public TTargetValue TrueValue
        {
            get => _trueValue;
            set
            {
                _trueValue = value;
                OnTrueValueChanged(value);
            }
        }

        public TTargetValue FalseValue
        {
            get => _falseValue;
            set
            {
                _falseValue = value;
                OnFalseValueChanged(value);
            }
        }

        protected IEqualityComparer<TTargetValue> TargetValueComparer { get; }

        #endregion

        public sealed override TTargetValue Convert(bool value, System.Globalization.CultureInfo? culture = null, object? parameter = null)
        {
            return value ? TrueValue : FalseValue;
        }

        public sealed override bool ConvertBack(TTargetValue value, System.Globalization.CultureInfo? culture = null, object? parameter = null)
        {
            if (!CanConvertBack)
                throw CreateCanNotConvertBackException("ConvertBack");
            // Any value not equal to TrueValue converts back to false, including a value that
            // matches neither target.
            return TargetValueComparer.Equals(value, _trueValue);
        }
        private void UpdateCanConverterBack(TTargetValue trueValue, TTargetValue falseValue)
        {
            _canConvertBack = !TargetValueComparer.Equals(trueValue, falseValue);
        }
    }
}
