/*
 * Shared base for serializer options whose setters never change the instance they are called on.
 * Each Use method makes a memberwise clone, sets values on the clone and returns it as the options
 * interface. The model-type getters are abstract and supplied by the derived options.
 */
using System;
using System.Reflection;
using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework.Models
{
    public abstract class CoreSerializerOptionsBase<TOptionsClass, TOptionsInterface, TConvertModelCallback> : ICoreSerializerOptionsBase<TOptionsInterface, TConvertModelCallback>, ICoreCloneable<TOptionsClass>
        where TOptionsClass : CoreSerializerOptionsBase<TOptionsClass, TOptionsInterface, TConvertModelCallback>, TOptionsInterface
        where TOptionsInterface : class, ICoreSerializerOptionsBase<TOptionsInterface, TConvertModelCallback>
        where TConvertModelCallback : Delegate
    {
        public abstract System.Type TypeOfModelInterface { get; }

        public abstract TypeInfo TypeInfoOfModelInterface { get; }

        public abstract System.Type TypeOfModelClass { get; }

        public abstract TypeInfo TypeInfoOfModelClass { get; }

        public object[]? Parameters { get; private set; }

        public TConvertModelCallback? ConvertModel { get; private set; }

        Delegate? ICoreSerializerOptionsBase.ConvertModel => ConvertModel;

        public object? ConvertParameter { get; private set; }

        /// <summary>
        /// MemberwiseClone is shallow, so the Parameters array and the converter delegate are
        /// shared between the original and the clone.
        /// </summary>
        public TOptionsClass Clone() => (TOptionsClass)MemberwiseClone();



        public TOptionsInterface UseParameters(params object[] parameters)
        {
            TOptionsClass options = Clone();

            // The params array is stored as given, not copied; calling with no arguments stores an
            // empty array.
            options.Parameters = parameters;

            return options;
        }


        public TOptionsInterface UseConverter(TConvertModelCallback convertModel, object? parameter = null)
        {
            if (convertModel == null) throw new ArgumentNullException(nameof(convertModel));

            TOptionsClass options = Clone();

            options.ConvertModel = convertModel;

            // The parameter is replaced on every call, so omitting it clears a parameter set by an
            // earlier UseConverter.
            options.ConvertParameter = parameter;

            return options;
        }
    }
}
