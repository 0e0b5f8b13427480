using System;
using System.Globalization;
using System.Reflection;

namespace quatelor.Framework.ValueConverters
{
    /// <summary>
    /// Untyped base of <see cref="CoreValueConverter{TSourceValue, TTargetValue}" />. A converter
    /// converts forwards and not back unless it says otherwise.
    /// </summary>
    public abstract class CoreValueConverter : ICoreValueConverter
    {
        public abstract Type TypeOfSourceValue { get; }

        public abstract TypeInfo TypeInfoOfSourceValue { get; }

        public abstract Type TypeOfTargetValue { get; }

        public abstract TypeInfo TypeInfoOfTargetValue { get; }

        public virtual bool CanConvert => true;

        public virtual bool CanConvertBack => false;

        public abstract object ConvertObject(object value, CultureInfo culture = null, object parameter = null);

        public abstract object ConvertObjectBack(object value, CultureInfo culture = null, object parameter = null);

        /// <summary>
        /// The culture used where a conversion is given none.
        /// </summary>
        protected static CultureInfo CurrentCulture() => CultureInfo.CurrentCulture;

        /// <summary>
        /// The converter that runs this one backwards.
        /// </summary>
        internal abstract ICoreValueConverter GetReverseValueConverter();

        /// <summary>
        /// Untyped view of a converter run backwards: source and target, and convert and convert
        /// back, swap places.
        /// </summary>
        public abstract class Reversed : CoreValueConverter
        {
            protected abstract ICoreValueConverter GetBaseConverter();

            public override Type TypeOfSourceValue => GetBaseConverter().TypeOfTargetValue;

            public override TypeInfo TypeInfoOfSourceValue => GetBaseConverter().TypeInfoOfTargetValue;

            public override Type TypeOfTargetValue => GetBaseConverter().TypeOfSourceValue;

            public override TypeInfo TypeInfoOfTargetValue => GetBaseConverter().TypeInfoOfSourceValue;

            public override bool CanConvert => GetBaseConverter().CanConvertBack;

            public override bool CanConvertBack => GetBaseConverter().CanConvert;

            public override object ConvertObject(object value, CultureInfo culture = null, object parameter = null)
                => GetBaseConverter().ConvertObjectBack(value, culture, parameter);

            public override object ConvertObjectBack(object value, CultureInfo culture = null, object parameter = null)
                => GetBaseConverter().ConvertObject(value, culture, parameter);

            internal sealed override ICoreValueConverter GetReverseValueConverter() => GetBaseConverter();
        }
    }
}
