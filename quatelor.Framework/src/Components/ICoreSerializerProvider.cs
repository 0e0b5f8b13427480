/*
 * Acts as a registry of serialization formats and serializers. Formats are found by name, and
 * content types and file extensions are mapped onto a format, with a file extension optionally
 * also carrying an encoding. Serializers are registered per model type and format, either as ready
 * instances or built from a format name with an options or creation callback. They are then looked
 * up by format instance, format name, content type or file extension.
 */
namespace quatelor.Framework.Components;

using quatelor.Framework.Models;
using System.Diagnostics.CodeAnalysis;
using System.Text;

public interface ICoreSerializerProvider
{
    IReadOnlyList<ICoreSerializerFormat> Formats { get; }
    IReadOnlyList<string> FormatNames { get; }

    /// <summary>
    /// TryGetFormat is marked MaybeNullWhen(false), which tells nullable analysis that the out
    /// format may be null when the call returns false.
    /// </summary>
    bool IsValid(string formatName);

    ICoreSerializerFormat GetFormat(string formatName);
    bool TryGetFormat(string formatName, [MaybeNullWhen(false)] out ICoreSerializerFormat format);

    /// <summary>
    /// Each Map overload has a TryMap twin that returns a bool, and the format can be given either
    /// by name or as an instance.
    /// </summary>
    void Map(CoreContentType contentType, string formatName);
    void Map(CoreContentType contentType, ICoreSerializerFormat format);
    /// <summary>
    /// A file-extension mapping can also record an encoding, and null is the default.
    /// </summary>
    void Map(CoreFileExtension fileExtension, string formatName, Encoding? encoding = null);
    void Map(CoreFileExtension fileExtension, ICoreSerializerFormat format, Encoding? encoding = null);

    bool TryMap(CoreContentType contentType, string formatName);
    bool TryMap(CoreContentType contentType, ICoreSerializerFormat format);
    bool TryMap(CoreFileExtension fileExtension, string formatName, Encoding? encoding = null);
    bool TryMap(CoreFileExtension fileExtension, ICoreSerializerFormat format, Encoding? encoding = null);

    /// <summary>
    /// Registration overloads either take a built serializer or return the one they create, so the
    /// caller can keep a reference to what was registered.
    /// </summary>
    void AddSerializer(ICoreSerializer serializer);
    ICoreSerializer AddSerializer(string formatName, Func<ICoreSerializerOptions, ICoreSerializerOptions>? configure);
    /// <summary>
    /// The callback is handed the model type and the format, as its inline parameter comments name
    /// them, and produces the serializer.
    /// </summary>
    ICoreSerializer AddSerializer(Type typeOfModel, string formatName, Func<Type /*typeOfModel*/, ICoreSerializerFormat /*format*/, ICoreSerializer> createSerializerCallback);
    ICoreSerializer AddSerializer(Type typeOfModel, string formatName);
    /// <summary>
    /// Like the other params overloads, this one is Obsolete with a warning only.
    /// </summary>
    [Obsolete("Will be removed in a future release. Use another overload.")]
    ICoreSerializer AddSerializer(Type typeOfModel, string formatName, params object?[]? parameters);
    void AddSerializer<TModel>(ICoreSerializer<TModel> serializer) where TModel : class;
    ICoreSerializer<TModel> AddSerializer<TModel>(string formatName, Func<ICoreSerializerOptions<TModel>, ICoreSerializerOptions<TModel>>? configure) where TModel : class;
    ICoreSerializer<TModel> AddSerializer<TModel>(string formatName, Func<ICoreSerializerFormat, ICoreSerializer<TModel>> createSerializerCallback) where TModel : class;
    ICoreSerializer<TModel> AddSerializer<TModel>(string formatName) where TModel : class;
    [Obsolete("Will be removed in a future release. Use another overload.")]
    ICoreSerializer<TModel> AddSerializer<TModel>(string formatName, params object?[]? parameters) where TModel : class;
    /// <summary>
    /// The returned serializer is typed to the interface, and the class must be a reference type
    /// implementing it.
    /// </summary>
    ICoreSerializer<TModelInterface> AddSerializer<TModelInterface, TModelClass>(string formatName, Func<ICoreSerializerOptions<TModelInterface, TModelClass>, ICoreSerializerOptions<TModelInterface, TModelClass>>? configure) where TModelInterface : class where TModelClass : class, TModelInterface;
    ICoreSerializer<TModelInterface> AddSerializer<TModelInterface, TModelClass>(string formatName) where TModelInterface : class where TModelClass : class, TModelInterface;

    /// <summary>
    /// Lookups come in Has, Get and TryGet forms over the same four keys: format instance, format
    /// name, content type and file extension. The generic forms return serializers typed to TModel.
    /// </summary>
    bool HasSerializer(Type typeOfModel, ICoreSerializerFormat format);
    bool HasSerializer(Type typeOfModel, string formatName);
    bool HasSerializer(Type typeOfModel, CoreContentType contentType);
    bool HasSerializer(Type typeOfModel, CoreFileExtension fileExtension);
    bool HasSerializer<TModel>(ICoreSerializerFormat format) where TModel : class;
    bool HasSerializer<TModel>(string formatName) where TModel : class;
    bool HasSerializer<TModel>(CoreContentType contentType) where TModel : class;
    bool HasSerializer<TModel>(CoreFileExtension fileExtension) where TModel : class;

    ICoreSerializer GetSerializer(Type typeOfModel, ICoreSerializerFormat format);
    ICoreSerializer GetSerializer(Type typeOfModel, string formatName);
    ICoreSerializer GetSerializer(Type typeOfModel, CoreContentType contentType);
    ICoreSerializer GetSerializer(Type typeOfModel, CoreFileExtension fileExtension);
    ICoreSerializer<TModel> GetSerializer<TModel>(ICoreSerializerFormat format) where TModel : class;
    ICoreSerializer<TModel> GetSerializer<TModel>(string formatName) where TModel : class;
    ICoreSerializer<TModel> GetSerializer<TModel>(CoreContentType contentType) where TModel : class;
    ICoreSerializer<TModel> GetSerializer<TModel>(CoreFileExtension fileExtension) where TModel : class;

    /// <summary>
    /// MaybeNullWhen(false) means the out serializer may be null when TryGetSerializer returns
    /// false.
    /// </summary>
    bool TryGetSerializer(Type typeOfModel, ICoreSerializerFormat format, [MaybeNullWhen(false)] out ICoreSerializer serializer);
    bool TryGetSerializer(Type typeOfModel, string formatName, [MaybeNullWhen(false)] out ICoreSerializer serializer);
    bool TryGetSerializer(Type typeOfModel, CoreContentType contentType, [MaybeNullWhen(false)] out ICoreSerializer serializer);
    bool TryGetSerializer(Type typeOfModel, CoreFileExtension fileExtension, [MaybeNullWhen(false)] out ICoreSerializer serializer);
    bool TryGetSerializer<TModel>(ICoreSerializerFormat format, [MaybeNullWhen(false)] out ICoreSerializer<TModel> serializer) where TModel : class;
    bool TryGetSerializer<TModel>(string formatName, [MaybeNullWhen(false)] out ICoreSerializer<TModel> serializer) where TModel : class;
    bool TryGetSerializer<TModel>(CoreContentType contentType, [MaybeNullWhen(false)] out ICoreSerializer<TModel> serializer) where TModel : class;
    bool TryGetSerializer<TModel>(CoreFileExtension fileExtension, [MaybeNullWhen(false)] out ICoreSerializer<TModel> serializer) where TModel : class;
}
