/*
 * Serializer options that fix which model types are used, in three forms. The non-generic class
 * chooses its model types at run time through UseModel, while the two generic classes take them
 * from type arguments through the base. Every UseModel call works on a clone, so the instance it
 * is called on stays unchanged and the returned options carry the new types. The
 * DynamicallyAccessedMembers annotations tell the trimmer to keep constructors, methods, fields,
 * nested types and properties of the model types.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using quatelor.Framework.Delegates;
using quatelor.Framework.Exceptions;

namespace quatelor.Framework.Models
{
    public sealed class CoreSerializerOptions : CoreSerializerOptionsBase<CoreSerializerOptions, ICoreSerializerOptions, procConvertModel>, ICoreSerializerOptions
    {
        /// <summary>
        /// Stays null until UseModel is called; the getters below throw instead of returning null.
        /// </summary>
        private Type? _typeOfModelInterface;

        private TypeInfo? _typeInfoOfModelInterface;

        private Type? _typeOfModelClass;

        private TypeInfo? _typeInfoOfModelClass;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public override Type TypeOfModelInterface => _typeOfModelInterface ?? throw new CoreInvalidOperationException(this, nameof(TypeOfModelInterface));

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public override TypeInfo TypeInfoOfModelInterface => _typeInfoOfModelInterface ?? throw new CoreInvalidOperationException(this, nameof(TypeInfoOfModelInterface));

        /// <summary>
        /// Falls back to the interface type when no separate class was given, so after
        /// UseModel(typeof(Foo)) both getters return Foo.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public override Type TypeOfModelClass => _typeOfModelClass ?? _typeOfModelInterface ?? throw new CoreInvalidOperationException(this, nameof(TypeOfModelClass));

        /// <summary>
        /// Same fallback for the TypeInfo, which UseModel keeps in step with TypeOfModelClass.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public override TypeInfo TypeInfoOfModelClass => _typeInfoOfModelClass ?? _typeInfoOfModelInterface ?? throw new CoreInvalidOperationException(this, nameof(TypeInfoOfModelClass));




        /// <summary>
        /// Uses one type as both the model interface and the model class.
        /// </summary>
        public ICoreSerializerOptions UseModel([DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors | DynamicallyAccessedMemberTypes.NonPublicConstructors | DynamicallyAccessedMemberTypes.PublicMethods | DynamicallyAccessedMemberTypes.NonPublicMethods | DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicNestedTypes | DynamicallyAccessedMemberTypes.NonPublicNestedTypes | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties)] Type typeOfModel)
        {
            if (typeOfModel == null) throw new ArgumentNullException(nameof(typeOfModel));

            // Clone is the memberwise clone from the base, so parameters and converter settings
            // carry over to the new options.
            var options = Clone();

            options._typeInfoOfModelInterface = (options._typeOfModelInterface = typeOfModel).GetTypeInfo();

            // The clone copied the class fields, so they are cleared here. Otherwise a model class
            // from an earlier two-type UseModel would survive and override the new single type.
            options._typeOfModelClass = null;

            options._typeInfoOfModelClass = null;

            return options;
        }


        public ICoreSerializerOptions UseModel([DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors | DynamicallyAccessedMemberTypes.NonPublicConstructors | DynamicallyAccessedMemberTypes.PublicMethods | DynamicallyAccessedMemberTypes.NonPublicMethods | DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicNestedTypes | DynamicallyAccessedMemberTypes.NonPublicNestedTypes | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties)] Type typeOfModelInterface, [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors | DynamicallyAccessedMemberTypes.NonPublicConstructors | DynamicallyAccessedMemberTypes.PublicMethods | DynamicallyAccessedMemberTypes.NonPublicMethods | DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicNestedTypes | DynamicallyAccessedMemberTypes.NonPublicNestedTypes | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties)] Type typeOfModelClass)
        {
            if (typeOfModelInterface == null) throw new ArgumentNullException(nameof(typeOfModelInterface));

            if (typeOfModelClass == null) throw new ArgumentNullException(nameof(typeOfModelClass));

            // The class must be assignable to the interface; a class that does not implement it
            // throws CoreTypeNotSupportedException before anything is cloned.
            if (!typeOfModelInterface.IsAssignableFrom(typeOfModelClass)) throw new CoreTypeNotSupportedException(typeOfModelClass, typeOfModelInterface);

            var options = Clone();

            options._typeInfoOfModelInterface = (options._typeOfModelInterface = typeOfModelInterface).GetTypeInfo();

            options._typeInfoOfModelClass = (options._typeOfModelClass = typeOfModelClass).GetTypeInfo();

            return options;
        }
    }

    /// <summary>
    /// Single-type form: TModel fills both model type arguments of the five-argument base.
    /// </summary>
    public sealed class CoreSerializerOptions<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors | DynamicallyAccessedMemberTypes.NonPublicConstructors | DynamicallyAccessedMemberTypes.PublicMethods | DynamicallyAccessedMemberTypes.NonPublicMethods | DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicNestedTypes | DynamicallyAccessedMemberTypes.NonPublicNestedTypes | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties)] TModel> : CoreSerializerOptionsBase<CoreSerializerOptions<TModel>, ICoreSerializerOptions<TModel>, procConvertModel<TModel>, TModel, TModel>, ICoreSerializerOptions<TModel>
        where TModel : class
    {
    }

    /// <summary>
    /// Two-type form: the constraint TModelClass : TModelInterface enforces at compile time what
    /// UseModel checks at run time.
    /// </summary>
    public sealed class CoreSerializerOptions<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors | DynamicallyAccessedMemberTypes.NonPublicConstructors | DynamicallyAccessedMemberTypes.PublicMethods | DynamicallyAccessedMemberTypes.NonPublicMethods | DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicNestedTypes | DynamicallyAccessedMemberTypes.NonPublicNestedTypes | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties)] TModelInterface, [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors | DynamicallyAccessedMemberTypes.NonPublicConstructors | DynamicallyAccessedMemberTypes.PublicMethods | DynamicallyAccessedMemberTypes.NonPublicMethods | DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicNestedTypes | DynamicallyAccessedMemberTypes.NonPublicNestedTypes | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties)] TModelClass> : CoreSerializerOptionsBase<CoreSerializerOptions<TModelInterface, TModelClass>, ICoreSerializerOptions<TModelInterface, TModelClass>, procConvertModel<TModelInterface, TModelClass>, TModelInterface, TModelClass>, ICoreSerializerOptions<TModelInterface, TModelClass>
        where TModelInterface : class
        where TModelClass : class, TModelInterface
    {
    }
}
