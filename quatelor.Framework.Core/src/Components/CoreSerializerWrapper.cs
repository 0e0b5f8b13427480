/*
 * Lets a serializer written for a concrete class be used through an interface type that the class
 * implements. Every serialize call first runs the model through ConvertModelBeforeSerialize, which
 * applies the optional conversion delegate, and then hands the result to BaseSerializer. Every
 * deserialize call goes straight to BaseSerializer, and the typed ones cast the result to
 * TModelInterface. Format, encoding and length-prefix settings are read live from BaseSerializer.
 * UseEncoding rebuilds the wrapper around the re-encoded base serializer and keeps the same
 * delegate and parameter.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using quatelor.Framework.Delegates;
using quatelor.Framework.Exceptions;
using quatelor.Framework.MemberTemplates;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components;

/// <summary>
/// The constraint that TModelClass implements TModelInterface lets deserialized TModelClass values
/// be returned as TModelInterface. The reverse cast used when serializing without a delegate still
/// fails at run time if the model is a different implementation of the interface.
/// </summary>
public sealed class CoreSerializerWrapper<TModelInterface, TModelClass> : ICoreSerializer<TModelInterface>
    where TModelInterface : class
    where TModelClass : class, TModelInterface
{
    // ReSharper disable StaticMemberInGenericType

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Type _typeOfModel;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly TypeInfo _typeInfoOfModel;

    // ReSharper restore StaticMemberInGenericType

    public Type TypeOfModel => _typeOfModel;

    public TypeInfo TypeInfoOfModel => _typeInfoOfModel;

    public ICoreSerializerFormat Format => BaseSerializer.Format;

    public ICoreSerializerLengthPrefixProcessor DefaultLengthPrefixProcessor => BaseSerializer.DefaultLengthPrefixProcessor;

    public bool IsEncodingSpecific => BaseSerializer.IsEncodingSpecific;

    public Encoding Encoding => BaseSerializer.Encoding;

    public ICoreSerializer<TModelClass> BaseSerializer { get; }

    /// <summary>
    /// Null when the one-argument constructor is used; otherwise it is one of the three delegate
    /// shapes accepted by the private constructor.
    /// </summary>
    public Delegate ConvertModel { get; }

    /// <summary>
    /// Passed unchanged to every delegate call and may be null.
    /// </summary>
    public Object ConvertParameter { get; }

    static CoreSerializerWrapper()
    {
        // Both values describe the interface type, not TModelClass, even though BaseSerializer
        // works with TModelClass.
        _typeInfoOfModel = (_typeOfModel = typeof(TModelInterface)).GetTypeInfo();
    }

    /// <summary>
    /// Without a delegate, typed serialization casts each model directly to TModelClass.
    /// </summary>
    public CoreSerializerWrapper(ICoreSerializer<TModelClass> baseSerializer)
        : this(baseSerializer, expectConvertModel: false, convertModel: default, convertParameter: default)
    {
    }

    /// <summary>
    /// Here convertModel must be non-null, or the private constructor throws ArgumentNullException.
    /// </summary>
    public CoreSerializerWrapper(ICoreSerializer<TModelClass> baseSerializer, Delegate convertModel, Object convertParameter)
        : this(baseSerializer, expectConvertModel: true, convertModel, convertParameter)
    {
    }

    private CoreSerializerWrapper(ICoreSerializer<TModelClass> baseSerializer, Boolean expectConvertModel, Delegate convertModel, Object convertParameter)
    {
        if (baseSerializer is null)
        {
            throw new ArgumentNullException(nameof(baseSerializer));
        }

        if (convertModel is not null)
        {
            // Only these three delegate types are accepted, so the final else branches in
            // ConvertModelBeforeSerialize cannot be reached by a wrapper built through these
            // constructors.
            if (convertModel is not (procConvertModel or procConvertModel<TModelClass> or procConvertModel<TModelInterface, TModelClass>))
            {
                throw new CoreTypeNotSupportedException(convertModel.GetType());
            }
        }
        else
        {
            // Only the public constructor that takes a delegate sets this flag, so a null delegate
            // is rejected there but allowed for the plain wrapper.
            if (expectConvertModel)
            {
                throw new ArgumentNullException(nameof(convertModel));
            }
        }

        this.BaseSerializer = baseSerializer;

        this.ConvertModel = convertModel;

        this.ConvertParameter = convertParameter;
    }

    public ICoreSerializer<TModelInterface> UseEncoding(Encoding encoding)
    {
        var newBaseSerializer = this.BaseSerializer.UseEncoding(encoding);
        // Compared by reference: if the base serializer returns itself for this encoding, this
        // wrapper is reused and nothing new is allocated.
        if (newBaseSerializer == this.BaseSerializer)
        {
            return this;
        }

        // The flag is false because ConvertModel may legitimately be null. A non-null delegate
        // still passes through the type check again.
        return new CoreSerializerWrapper<TModelInterface, TModelClass>(newBaseSerializer,
            expectConvertModel: false, this.ConvertModel, this.ConvertParameter);
    }

    ICoreSerializer ICoreSerializer.UseEncoding(Encoding encoding)
    {
        return this.UseEncoding(encoding);
    }

    /// <summary>
    /// The untyped path accepts any Object and relies on the Object overload of
    /// ConvertModelBeforeSerialize, so no interface cast happens unless the f3 delegate is used.
    /// </summary>
    void ICoreSerializeMethods.SerializeObject(Object model, Stream stream)
    {
        var convertedModel = this.ConvertModelBeforeSerialize(model);

        BaseSerializer.SerializeObject(convertedModel, stream);
    }

    ValueTask ICoreSerializeAsyncMethods.SerializeObjectAsync(Object model, Stream stream, CancellationToken cancellationToken)
    {
        var convertedModel = this.ConvertModelBeforeSerialize(model);

        return BaseSerializer.SerializeObjectAsync(convertedModel, stream, cancellationToken);
    }

    void ICoreSerializeMethods.SerializeObject(Object model, Stream stream, ICoreSerializerLengthPrefixProcessor? lengthPrefixProcessor)
    {
        var convertedModel = this.ConvertModelBeforeSerialize(model);

        BaseSerializer.SerializeObject(convertedModel, stream, lengthPrefixProcessor);
    }

    void ICoreSerializeMethods.SerializeObject(Object model, ICoreQueueInput<byte> queue, ICoreSerializerLengthPrefixProcessor? lengthPrefixProcessor)
    {
        var convertedModel = this.ConvertModelBeforeSerialize(model);

        BaseSerializer.SerializeObject(convertedModel, queue, lengthPrefixProcessor);
    }

    ValueTask ICoreSerializeAsyncMethods.SerializeObjectAsync(Object model, Stream stream, ICoreSerializerLengthPrefixProcessor? lengthPrefixProcessor, CancellationToken cancellationToken)
    {
        var convertedModel = this.ConvertModelBeforeSerialize(model);

        return BaseSerializer.SerializeObjectAsync(convertedModel, stream, lengthPrefixProcessor, cancellationToken);
    }

    /// <summary>
    /// No reverse conversion exists: deserialized values come back exactly as BaseSerializer
    /// produced them.
    /// </summary>
    Object? ICoreDeserializeMethods.DeserializeObject(Stream stream)
    {
        return BaseSerializer.DeserializeObject(stream);
    }

    ValueTask<Object?> ICoreDeserializeAsyncMethods.DeserializeObjectAsync(Stream stream, CancellationToken cancellationToken)
    {
        return BaseSerializer.DeserializeObjectAsync(stream, cancellationToken);
    }

    Object? ICoreDeserializeMethods.DeserializeObject(Stream stream, ICoreSerializerLengthPrefixProcessor? lengthPrefixProcessor, CoreDeserializeState? state)
    {
        return BaseSerializer.DeserializeObject(stream, lengthPrefixProcessor, state);
    }

    Object? ICoreDeserializeMethods.DeserializeObject(ICoreQueueOutput<byte> queue, ICoreSerializerLengthPrefixProcessor? lengthPrefixProcessor, CoreDeserializeState? state)
    {
        return BaseSerializer.DeserializeObject(queue, lengthPrefixProcessor, state);
    }

    ValueTask<Object?> ICoreDeserializeAsyncMethods.DeserializeObjectAsync(Stream stream, ICoreSerializerLengthPrefixProcessor? lengthPrefixProcessor, CoreDeserializeState? state, CancellationToken cancellationToken)
    {
        return BaseSerializer.DeserializeObjectAsync(stream, lengthPrefixProcessor, state, cancellationToken);
    }

    public void Serialize(TModelInterface model, Stream stream)
    {
        var convertedModel = this.ConvertModelBeforeSerialize(model);

        BaseSerializer.Serialize(convertedModel, stream);
    }

    ValueTask ICoreSerializeAsyncMethods<TModelInterface>.SerializeAsync(TModelInterface model, Stream stream, CancellationToken cancellationToken)
    {
        var convertedModel = this.ConvertModelBeforeSerialize(model);

        return BaseSerializer.SerializeAsync(convertedModel, stream, cancellationToken);
    }

    public void Serialize(TModelInterface model, Stream stream, ICoreSerializerLengthPrefixProcessor? lengthPrefixProcessor)
    {
        var convertedModel = this.ConvertModelBeforeSerialize(model);

        BaseSerializer.Serialize(convertedModel, stream, lengthPrefixProcessor);
    }

    public void Serialize(TModelInterface model, ICoreQueueInput<byte> queue, ICoreSerializerLengthPrefixProcessor? lengthPrefixProcessor)
    {
        var convertedModel = this.ConvertModelBeforeSerialize(model);

        BaseSerializer.Serialize(convertedModel, queue, lengthPrefixProcessor);
    }

    ValueTask ICoreSerializeAsyncMethods<TModelInterface>.SerializeAsync(TModelInterface model, Stream stream, ICoreSerializerLengthPrefixProcessor? lengthPrefixProcessor, CancellationToken cancellationToken)
    {
        var convertedModel = this.ConvertModelBeforeSerialize(model);

        return BaseSerializer.SerializeAsync(convertedModel, stream, lengthPrefixProcessor, cancellationToken);
    }

    public TModelInterface? Deserialize(Stream stream)
    {
        // The cast succeeds for null and for any TModelClass result. Any other object type would
        // throw InvalidCastException.
        return (TModelInterface?)BaseSerializer.Deserialize(stream);
    }

    async ValueTask<TModelInterface?> ICoreDeserializeAsyncMethods<TModelInterface>.DeserializeAsync(Stream stream, CancellationToken cancellationToken)
    {
        // ConfigureAwait(false) keeps the continuation from needing the caller's synchronization
        // context just to perform the cast.
        return (TModelInterface?)await BaseSerializer.DeserializeAsync(stream, cancellationToken).ConfigureAwait(false);
    }

    public TModelInterface? Deserialize(Stream stream, ICoreSerializerLengthPrefixProcessor? lengthPrefixProcessor, CoreDeserializeState? state)
    {
        return (TModelInterface?)BaseSerializer.Deserialize(stream, lengthPrefixProcessor, state);
    }

    public TModelInterface? Deserialize(ICoreQueueOutput<byte> queue, ICoreSerializerLengthPrefixProcessor? lengthPrefixProcessor, CoreDeserializeState? state)
    {
        return (TModelInterface?)BaseSerializer.Deserialize(queue, lengthPrefixProcessor, state);
    }

    async ValueTask<TModelInterface?> ICoreDeserializeAsyncMethods<TModelInterface>.DeserializeAsync(Stream stream, ICoreSerializerLengthPrefixProcessor? lengthPrefixProcessor, CoreDeserializeState? state, CancellationToken cancellationToken)
    {
        return (TModelInterface?)await BaseSerializer.DeserializeAsync(stream, lengthPrefixProcessor, state, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Picks a delegate shape by type test and casts the model as that shape needs. The result is
    /// returned as Object without checking it against TModelClass.
    /// </summary>
    private Object ConvertModelBeforeSerialize(Object model)
    {
        if (this.ConvertModel is { } convertModel)
        {
            if (convertModel is procConvertModel f1)
            {
                // Only the untyped delegate receives the target type, so one delegate instance can
                // serve wrappers for several model classes. For example, a wrapper over a Person
                // class would pass typeof(Person) here.
                return f1(model, typeof(TModelClass), this.ConvertParameter);
            }
            else if (convertModel is procConvertModel<TModelClass> f2)
            {
                // The model must already be a TModelClass, or this cast throws before the delegate
                // runs.
                return f2((TModelClass)model, this.ConvertParameter);
            }
            else if (convertModel is procConvertModel<TModelInterface, TModelClass> f3)
            {
                return f3((TModelInterface)model, this.ConvertParameter);
            }
            else
            {
                // The unsupported delegate type is wrapped as the inner exception, with this
                // method's name given as the failing operation.
                throw new CoreInvalidOperationException(
                    new CoreTypeNotSupportedException(convertModel.GetType()),
                    nameof(ConvertModelBeforeSerialize));
            }
        }
        else
        {
            // With no delegate, the model goes to the base serializer's Object overload unchanged.
            return model;
        }
    }

    /// <summary>
    /// Returns TModelClass so the typed Serialize overloads can call the generic methods of
    /// BaseSerializer.
    /// </summary>
    private TModelClass ConvertModelBeforeSerialize(TModelInterface model)
    {
        if (this.ConvertModel is { } convertModel)
        {
            if (convertModel is procConvertModel f1)
            {
                // The untyped delegate returns Object, so its result is cast and throws
                // InvalidCastException if it is not a TModelClass.
                return (TModelClass)f1(model, typeof(TModelClass), this.ConvertParameter);
            }
            else if (convertModel is procConvertModel<TModelClass> f2)
            {
                // This delegate takes the class type, so the interface-typed model is cast down
                // before the call.
                return f2((TModelClass)model, this.ConvertParameter);
            }
            else if (convertModel is procConvertModel<TModelInterface, TModelClass> f3)
            {
                // The only shape that takes the interface directly, so it can convert models of
                // other implementing types into a TModelClass.
                return f3(model, this.ConvertParameter);
            }
            else
            {
                throw new CoreInvalidOperationException(
                    new CoreTypeNotSupportedException(convertModel.GetType()),
                    nameof(ConvertModelBeforeSerialize));
            }
        }
        else
        {
            // Without a delegate, a model of another class implementing TModelInterface fails this
            // cast with InvalidCastException.
            return (TModelClass)model;
        }
    }
}
