/*
 * Describes one named serialization format: its representation, whether payloads need a length
 * prefix, and which model types it supports. Its factory overloads build serializers for a model
 * type or for an interface and class pair, optionally shaped by an options callback.
 */
namespace quatelor.Framework.Components;

using quatelor.Framework.Models;

public interface ICoreSerializerFormat
{
    string FormatName { get; }

    CoreSerializerRepresentation Representation { get; }

    bool RequiresLengthPrefix { get; }

    bool IsSupported(Type typeOfModel);

    ICoreSerializer CreateSerializer(Func<ICoreSerializerOptions, ICoreSerializerOptions>? configure);
    ICoreSerializer CreateSerializer(Type typeOfModel);
    /// <summary>
    /// The params-array overloads are marked Obsolete without the error flag, so calls to them
    /// still compile but raise a warning.
    /// </summary>
    [Obsolete("Will be removed in a future release. Use another overload.")]
    ICoreSerializer CreateSerializer(Type typeOfModel, params object?[]? parameters);
    /// <summary>
    /// The returned serializer is typed to the interface. The generic form below requires the class
    /// to be a reference type that implements that interface.
    /// </summary>
    ICoreSerializer CreateSerializer(Type typeOfModelInterface, Type typeOfModelClass);
    [Obsolete("Will be removed in a future release. Use another overload.")]
    ICoreSerializer CreateSerializer(Type typeOfModelInterface, Type typeOfModelClass, params object?[]? parameters);
    /// <summary>
    /// The configure callback receives options and returns the options to use, so it may hand back
    /// the same instance or a replacement. Null is accepted in place of a callback.
    /// </summary>
    ICoreSerializer<TModel> CreateSerializer<TModel>(Func<ICoreSerializerOptions<TModel>, ICoreSerializerOptions<TModel>>? configure) where TModel : class;
    ICoreSerializer<TModel> CreateSerializer<TModel>() where TModel : class;
    [Obsolete("Will be removed in a future release. Use another overload.")]
    ICoreSerializer<TModel> CreateSerializer<TModel>(params object?[]? parameters) where TModel : class;
    ICoreSerializer<TModelInterface> CreateSerializer<TModelInterface, TModelClass>(Func<ICoreSerializerOptions<TModelInterface, TModelClass>, ICoreSerializerOptions<TModelInterface, TModelClass>>? configure) where TModelInterface : class where TModelClass : class, TModelInterface;
    ICoreSerializer<TModelInterface> CreateSerializer<TModelInterface, TModelClass>() where TModelInterface : class where TModelClass : class, TModelInterface;
    [Obsolete("Will be removed in a future release. Use another overload.")]
    ICoreSerializer<TModelInterface> CreateSerializer<TModelInterface, TModelClass>(params object?[]? parameters) where TModelInterface : class where TModelClass : class, TModelInterface;
}
