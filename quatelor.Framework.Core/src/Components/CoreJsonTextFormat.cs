/*
 * Defines the "JSON/TEXT" format on System.Text.Json. It overrides no IsSupported, so support is
 * decided by the base format alone. Each CreateSerializer overload resolves serializer, writer and
 * reader options from the caller's parameters. It gets the JsonTypeInfo for the concrete type from
 * those options and builds a CoreJsonTextSerializer typed on both the concrete type and the
 * exposed type, passing in the length prefix processor and the two pools held by the format.
 */
using quatelor.Framework.Models;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace quatelor.Framework.Components;

/// <summary>
/// Represents a serializer format supporting JSON in text representation.
/// </summary>
/// <remarks>
/// <see cref="ICoreSerializer.Format" /> will be equal to <value>JSON/TEXT</value>.
/// </remarks>
public sealed class CoreJsonTextFormat : CoreSerializerFormat
{
    #region Public Constructors

    /// <summary>
    /// Creates a new instance of <see cref="CoreJsonTextFormat" />.
    /// </summary>
    /// <param name="lengthPrefixProcessorProvider">Length prefix processor provider</param>
    /// <param name="streamSegmentInstancePool">Stream segment instance pool</param>
    /// <param name="helperStreamInstancePool">Helper stream instance pool</param>
    /// /// <exception cref="ArgumentNullException"><paramref name="streamSegmentInstancePool" /> and/or <paramref name="helperStreamInstancePool" /> are <see langword="null" />.</exception>
    public CoreJsonTextFormat(ICoreSerializerLengthPrefixProcessorProvider lengthPrefixProcessorProvider, ICoreInstancePoolDisposable<ICoreStreamSegment> streamSegmentInstancePool, ICoreInstancePoolDisposable<MemoryStream> helperStreamInstancePool) : base(FormatName, CoreSerializerRepresentation.Text, true, lengthPrefixProcessorProvider)
    {
        // These checks run after the base constructor. Only the two pools are validated here.
        if (streamSegmentInstancePool == null)
            throw new ArgumentNullException(nameof(streamSegmentInstancePool));

        if (helperStreamInstancePool == null)
            throw new ArgumentNullException(nameof(helperStreamInstancePool));

        _streamSegmentInstancePool = streamSegmentInstancePool;
        _helperStreamInstancePool = helperStreamInstancePool;
    }

    #endregion Public Constructors

    #region Public Static Fields

    /// <summary>
    /// Format name.
    /// </summary>
    public const string FormatName = "JSON/TEXT";

    #endregion Public Static Fields

    #region Protected Methods

    /// <inheritdoc />
    protected override ICoreSerializer<TModel> CreateSerializer<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors | DynamicallyAccessedMemberTypes.NonPublicConstructors | DynamicallyAccessedMemberTypes.PublicMethods | DynamicallyAccessedMemberTypes.NonPublicMethods | DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicNestedTypes | DynamicallyAccessedMemberTypes.NonPublicNestedTypes | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties)] TModel>(ICoreSerializerLengthPrefixProcessor defaultLengthPrefixProcessor, object?[] parameters)
    {
        // The serializer options are resolved first, because writer and reader options that were
        // not supplied are derived from them.
        FilterParameters(parameters, out JsonSerializerOptions? serializerOptions, out JsonWriterOptions writerOptions, out JsonReaderOptions readerOptions);

        // FilterParameters never returns null options. GetTypeInfo returns untyped metadata, so it
        // is cast to the typed form for TModel.
        JsonTypeInfo<TModel> jsonTypeInfo = (JsonTypeInfo<TModel>)serializerOptions!.GetTypeInfo(typeof(TModel));

        return new CoreJsonTextSerializer<TModel, TModel>(this, defaultLengthPrefixProcessor, _streamSegmentInstancePool, _helperStreamInstancePool, jsonTypeInfo, writerOptions, readerOptions);
    }

    /// <inheritdoc />
    protected override ICoreSerializer<TModelInterface> CreateSerializer<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors | DynamicallyAccessedMemberTypes.NonPublicConstructors | DynamicallyAccessedMemberTypes.PublicMethods | DynamicallyAccessedMemberTypes.NonPublicMethods | DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicNestedTypes | DynamicallyAccessedMemberTypes.NonPublicNestedTypes | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties)] TModelInterface, [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors | DynamicallyAccessedMemberTypes.NonPublicConstructors | DynamicallyAccessedMemberTypes.PublicMethods | DynamicallyAccessedMemberTypes.NonPublicMethods | DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicNestedTypes | DynamicallyAccessedMemberTypes.NonPublicNestedTypes | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties)] TModelClass>(ICoreSerializerLengthPrefixProcessor defaultLengthPrefixProcessor, object?[] parameters)
    {
        FilterParameters(parameters, out JsonSerializerOptions? serializerOptions, out JsonWriterOptions writerOptions, out JsonReaderOptions readerOptions);

        // Metadata is taken for the concrete class, and the serializer is typed on the class for
        // reading and writing while being exposed as the interface.
        JsonTypeInfo<TModelClass> jsonTypeInfo = (JsonTypeInfo<TModelClass>)serializerOptions!.GetTypeInfo(typeof(TModelClass));

        return new CoreJsonTextSerializer<TModelClass, TModelInterface>(this, defaultLengthPrefixProcessor, _streamSegmentInstancePool, _helperStreamInstancePool, jsonTypeInfo, writerOptions, readerOptions);
    }

    #endregion Protected Methods

    #region Private Static Methods

    /// <summary>
    /// Copies JsonSerializerOptions.Default, because that instance is read-only. The copy enables
    /// trailing commas and indented output.
    /// </summary>
    private static JsonSerializerOptions GetDefaultSerializerOptions()
        => new(JsonSerializerOptions.Default)
        {
            AllowTrailingCommas = true,
            WriteIndented = true
        };

    /// <summary>
    /// Scans from last to first, so for each kind the option at the lowest index wins, and each
    /// kind is resolved on its own. Writer and reader options are structs, so separate flags record
    /// whether one was supplied, since a default value cannot be told apart from one that was
    /// absent.
    /// </summary>
    private static void FilterParameters(IReadOnlyList<object?> parameters, out JsonSerializerOptions? serializerOptions, out JsonWriterOptions writerOptions, out JsonReaderOptions readerOptions)
    {
        serializerOptions = null;

        bool writerOptionsSet = false;

        writerOptions = default;

        bool readerOptionsSet = false;

        readerOptions = default;

        if (parameters != null)
            for (int index = (parameters.Count - 1); index >= 0; index--)
            {
                object? parameter = parameters[index];

                if (parameter != null)
                {
                    if (parameter is JsonSerializerOptions valueSerializerOptions)
                        serializerOptions = valueSerializerOptions;
                    else if (parameter is JsonWriterOptions valueWriterOptions)
                    {
                        writerOptions = valueWriterOptions;
                        writerOptionsSet = true;
                    }
                    else if (parameter is JsonReaderOptions valueReaderOptions)
                    {
                        readerOptions = valueReaderOptions;
                        readerOptionsSet = true;
                    }
                }
            }

        // Defaults apply only when no JsonSerializerOptions was passed, and the default writer and
        // reader settings below then follow from them.
        serializerOptions ??= GetDefaultSerializerOptions();

        // A supplied JsonWriterOptions is used as it is, so WriteIndented on the serializer
        // options then has no effect on writing. With the defaults, Indented becomes true.
        if (!writerOptionsSet)
            writerOptions = new()
            {
                Indented = serializerOptions.WriteIndented
            };

        // Likewise, a supplied JsonReaderOptions overrides the serializer options. With the
        // defaults, trailing commas are allowed and comment handling follows ReadCommentHandling.
        if (!readerOptionsSet)
            readerOptions = new()
            {
                AllowTrailingCommas = serializerOptions.AllowTrailingCommas,
                CommentHandling = serializerOptions.ReadCommentHandling
            };
    }

    #endregion Private Static Methods

    #region Private Fields

    /// <summary>
    /// Pools received at construction and shared by each CoreJsonTextSerializer this format
    /// creates.
    /// </summary>
    private readonly ICoreInstancePoolDisposable<ICoreStreamSegment> _streamSegmentInstancePool;
    private readonly ICoreInstancePoolDisposable<MemoryStream> _helperStreamInstancePool;

    #endregion Private Fields
}
