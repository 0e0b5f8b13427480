/*
 * Adapts a DataContractJsonSerializer to CoreSerializer<TModel>. It writes and reads the model
 * directly on the caller's stream and hands the format, the length prefix processor and the two
 * pools to the base class.
 */
using quatelor.Framework.Models;
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.Serialization.Json;

namespace quatelor.Framework.Components;

internal sealed class CoreJsonDataContractSerializer<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors | DynamicallyAccessedMemberTypes.NonPublicConstructors | DynamicallyAccessedMemberTypes.PublicMethods | DynamicallyAccessedMemberTypes.NonPublicMethods | DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicNestedTypes | DynamicallyAccessedMemberTypes.NonPublicNestedTypes | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties)] TModel> : CoreSerializer<TModel> where TModel : class
{
    #region Internal Constructors

    /// <summary>
    /// The serializer is built by the format, which fixes the type it reads and writes.
    /// </summary>
    internal CoreJsonDataContractSerializer(ICoreSerializerFormat format, ICoreSerializerLengthPrefixProcessor defaultLengthPrefixProcessor, DataContractJsonSerializer serializer, ICoreInstancePoolDisposable<ICoreStreamSegment> streamSegmentInstancePool, ICoreInstancePoolDisposable<MemoryStream> helperStreamInstancePool) : base(format, defaultLengthPrefixProcessor, streamSegmentInstancePool, helperStreamInstancePool, null, null)
        => _serializer = serializer;

    #endregion Internal Constructors

    #region Public Methods

    /// <inheritdoc />
    public override void Serialize(TModel model, Stream stream)
    {
        if (model == null)
            throw new ArgumentNullException(nameof(model));

        if (stream == null)
            throw new ArgumentNullException(nameof(stream));

        // Writes starting at the stream's current position. The stream is neither rewound nor
        // disposed here.
        _serializer.WriteObject(stream, model);
    }

    /// <inheritdoc />
    public override TModel Deserialize(Stream stream)
    {
        if (stream == null)
            throw new ArgumentNullException(nameof(stream));

        // When the format built this for an interface, ReadObject returns the concrete class
        // instance, and this cast exposes it as the interface type.
        return (TModel)_serializer.ReadObject(stream)!;
    }

    #endregion Public Methods

    #region Private Fields

    private readonly DataContractJsonSerializer _serializer;

    #endregion Private Fields
}
