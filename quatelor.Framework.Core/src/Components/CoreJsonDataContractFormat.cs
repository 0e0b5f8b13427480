/*
 * Defines the "JSON/DC" text format, which serializes through DataContractJsonSerializer. On top
 * of the base checks, it accepts only types that carry DataContractAttribute directly. Each
 * CreateSerializer overload takes settings from the caller's parameters, or fresh defaults if
 * there are none. It builds a DataContractJsonSerializer for the concrete type and wraps it in
 * CoreJsonDataContractSerializer with the default length prefix processor and the two pools
 * received by the constructor. The interface/class overload builds the serializer for the class
 * but exposes it as the interface type.
 */
using quatelor.Framework.Models;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace quatelor.Framework.Components;

/// <summary>
/// Represents a serializer format supporting JSON in text representation using Data Contracts.
/// </summary>
/// <remarks>
/// <see cref="ICoreSerializer.Format" /> will be equal to <value>JSON/DC</value>.
/// </remarks>
public sealed class CoreJsonDataContractFormat : CoreSerializerFormat
{
    #region Public Constructors

    /// <summary>
    /// Creates a new instance of <see cref="CoreJsonDataContractFormat" />.
    /// </summary>
    /// <param name="lengthPrefixProcessorProvider">Length prefix processor provider</param>
    /// <param name="streamSegmentInstancePool">Stream segment instance pool</param>
    /// <param name="helperStreamInstancePool">Helper stream instance pool</param>
    /// /// <exception cref="ArgumentNullException"><paramref name="streamSegmentInstancePool" /> and/or <paramref name="helperStreamInstancePool" /> are <see langword="null" />.</exception>
    public CoreJsonDataContractFormat(ICoreSerializerLengthPrefixProcessorProvider lengthPrefixProcessorProvider, ICoreInstancePoolDisposable<ICoreStreamSegment> streamSegmentInstancePool, ICoreInstancePoolDisposable<MemoryStream> helperStreamInstancePool) : base(FormatName, CoreSerializerRepresentation.Text, true, lengthPrefixProcessorProvider)
    {
        // These checks run only after the base constructor has already received
        // lengthPrefixProcessorProvider. Only the two pools are validated here.
        if (streamSegmentInstancePool == null)
            throw new ArgumentNullException(nameof(streamSegmentInstancePool));

        if (helperStreamInstancePool == null)
            throw new ArgumentNullException(nameof(helperStreamInstancePool));

        // Both pools are shared by every serializer this format creates.
        _streamSegmentInstancePool = streamSegmentInstancePool;
        _helperStreamInstancePool = helperStreamInstancePool;
    }

    #endregion Public Constructors

    #region Public Static Fields

    /// <summary>
    /// Format name.
    /// </summary>
    public const string FormatName = "JSON/DC";

    #endregion Public Static Fields

    #region Public Methods

    /// <inheritdoc />
    public override bool IsSupported([DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors | DynamicallyAccessedMemberTypes.NonPublicConstructors | DynamicallyAccessedMemberTypes.PublicMethods | DynamicallyAccessedMemberTypes.NonPublicMethods | DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicNestedTypes | DynamicallyAccessedMemberTypes.NonPublicNestedTypes | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties)] Type typeOfModel)
        => base.IsSupported(typeOfModel) && (typeOfModel.GetCustomAttribute<DataContractAttribute>(false) != null);

    #endregion Public Methods

    #region Protected Methods

    /// <inheritdoc />
    protected override ICoreSerializer<TModel> CreateSerializer<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors | DynamicallyAccessedMemberTypes.NonPublicConstructors | DynamicallyAccessedMemberTypes.PublicMethods | DynamicallyAccessedMemberTypes.NonPublicMethods | DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicNestedTypes | DynamicallyAccessedMemberTypes.NonPublicNestedTypes | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties)] TModel>(ICoreSerializerLengthPrefixProcessor defaultLengthPrefixProcessor, object?[] parameters)
    {
        // Settings are resolved on each call, so serializers built with different parameters can
        // differ in configuration.
        FilterParameters(parameters, out DataContractJsonSerializerSettings? serializerSettings);

        // The root contract comes from typeof(TModel), so reading yields instances of exactly that
        // type.
        DataContractJsonSerializer serializer = new(typeof(TModel), serializerSettings);

        return new CoreJsonDataContractSerializer<TModel>(this, defaultLengthPrefixProcessor, serializer, _streamSegmentInstancePool, _helperStreamInstancePool);
    }

    /// <inheritdoc />
    protected override ICoreSerializer<TModelInterface> CreateSerializer<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors | DynamicallyAccessedMemberTypes.NonPublicConstructors | DynamicallyAccessedMemberTypes.PublicMethods | DynamicallyAccessedMemberTypes.NonPublicMethods | DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicNestedTypes | DynamicallyAccessedMemberTypes.NonPublicNestedTypes | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties)] TModelInterface, [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors | DynamicallyAccessedMemberTypes.NonPublicConstructors | DynamicallyAccessedMemberTypes.PublicMethods | DynamicallyAccessedMemberTypes.NonPublicMethods | DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicNestedTypes | DynamicallyAccessedMemberTypes.NonPublicNestedTypes | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties)] TModelClass>(ICoreSerializerLengthPrefixProcessor defaultLengthPrefixProcessor, object?[] parameters)
    {
        FilterParameters(parameters, out DataContractJsonSerializerSettings? serializerSettings);

        // The serializer is built for the concrete class, so reading creates TModelClass objects.
        // The wrapper is typed on TModelInterface, whose Deserialize casts each result to the
        // interface.
        DataContractJsonSerializer serializer = new(typeof(TModelClass), serializerSettings);

        return new CoreJsonDataContractSerializer<TModelInterface>(this, defaultLengthPrefixProcessor, serializer, _streamSegmentInstancePool, _helperStreamInstancePool);
    }

    #endregion Protected Methods

    #region Private Static Methods

    /// <summary>
    /// A new instance on each call, so no settings object is shared between serializers that
    /// received none.
    /// </summary>
    private static DataContractJsonSerializerSettings GetDataContractSerializerSettings()
        => new();

    /// <summary>
    /// Scans from the last parameter to the first, so if several settings objects are passed, the
    /// one with the lowest index wins. For example, with [settingsA, "x", settingsB], index 2 sets
    /// settingsB, then index 0 replaces it with settingsA. A null list, null entries and other
    /// types are skipped.
    /// </summary>
    private static void FilterParameters(IReadOnlyList<object?> parameters, out DataContractJsonSerializerSettings? serializerSettings)
    {
        serializerSettings = null;

        if (parameters != null)
            for (int index = (parameters.Count - 1); index >= 0; index--)
            {
                object? parameter = parameters[index];

                if (parameter != null)
                {
                    if (parameter is DataContractJsonSerializerSettings valueSerializerSettings)
                        serializerSettings = valueSerializerSettings;
                }
            }

        // The out value is never null on return, even though it is declared nullable.
        serializerSettings ??= GetDataContractSerializerSettings();
    }

    #endregion Private Static Methods

    #region Private Fields

    /// <summary>
    /// Pools received at construction and passed to each CoreJsonDataContractSerializer.
    /// </summary>
    private readonly ICoreInstancePoolDisposable<ICoreStreamSegment> _streamSegmentInstancePool;
    private readonly ICoreInstancePoolDisposable<MemoryStream> _helperStreamInstancePool;

    #endregion Private Fields
}
