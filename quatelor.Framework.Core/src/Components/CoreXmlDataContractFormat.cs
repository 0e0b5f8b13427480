/*
 * Provides the text format named XML/DC, which serializes with DataContractSerializer and accepts
 * only types that carry DataContractAttribute directly. Each CreateSerializer call takes a
 * DataContractSerializerSettings from the caller's parameters or falls back to a fresh default
 * one. It then builds a DataContractSerializer for the concrete type and wraps it in a
 * CoreXmlDataContractSerializer together with the two pools given to the constructor. The same
 * pool instances are shared by every serializer this format creates.
 */
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Runtime.Serialization;
using quatelor.Framework.Components;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components;

public sealed class CoreXmlDataContractFormat : CoreSerializerFormat
{
	public const string FormatName = "XML/DC";
	/// <summary>
	/// Both pools are checked for null in the constructor and passed unchanged to each serializer
	/// created.
	/// </summary>
	private readonly ICoreInstancePoolDisposable<ICoreStreamSegment> _streamSegmentInstancePool;
	private readonly ICoreInstancePoolDisposable<MemoryStream> _helperStreamInstancePool;


	/// <summary>
	/// A default DataContractSerializerSettings, used when the caller supplies none.
	/// </summary>
	private static DataContractSerializerSettings GetDataContractSerializerSettings()
	{
		return new DataContractSerializerSettings();
	}


	/// <summary>
	/// Scans the parameters from last to first, so the earliest DataContractSerializerSettings in
	/// the list wins. For example, with [settingsA, settingsB], index 1 picks settingsB and index 0
	/// then replaces it with settingsA. Nulls and other types are skipped, and a null list yields
	/// the default. The chosen instance is passed on as is, without a copy.
	/// </summary>
	private static void FilterParameters(IReadOnlyList<object?>? parameters, out DataContractSerializerSettings serializerSettings)
	{
		// Null marks "not found yet" so the check after the loop can supply the default.
		serializerSettings = null!;


		if (parameters != null)
		{
			for (int i = (parameters.Count) - 1; i >= 0; i--)
			{
				object? parameter = parameters[i];

				if (parameter != null)
				{
					if (parameter is DataContractSerializerSettings currentSerializerSettings)
					{
						serializerSettings = currentSerializerSettings;
					}
				}
			}
		}


		if (serializerSettings == null)
		{
			serializerSettings = GetDataContractSerializerSettings();
		}
	}


	/// <summary>
	///  Initializes a new instance of the <see cref="CoreXmlDataContractFormat"/> class.
	/// </summary>
	/// <param name="lengthPrefixProcessorProvider">
	///  The provider for the sequential length prefix processor.
	/// </param>
	/// <param name="streamSegmentInstancePool">
	///  A shared instance pool for <see cref="ICoreStreamSegment"/> instances used internally, not <c>null</c>.
	/// </param>
	/// <param name="helperStreamInstancePool">
	///  A shared instance pool for <see cref="MemoryStream"/> instances used internally as helper instances, not <c>null</c>.
	/// </param>
	/// <exception cref="ArgumentNullException">
	///  <paramref name="streamSegmentInstancePool"/> or <paramref name="helperStreamInstancePool"/> is <c>null</c>.
	/// </exception>
	public CoreXmlDataContractFormat(ICoreSerializerLengthPrefixProcessorProvider lengthPrefixProcessorProvider, ICoreInstancePoolDisposable<ICoreStreamSegment> streamSegmentInstancePool, ICoreInstancePoolDisposable<MemoryStream> helperStreamInstancePool)
		: base(FormatName, CoreSerializerRepresentation.Text, true, lengthPrefixProcessorProvider)
	{
		// Both pools are required; a null one throws before either field is set.
		if (streamSegmentInstancePool is null)
		{
			throw new ArgumentNullException(nameof(streamSegmentInstancePool));
		}

		if (helperStreamInstancePool is null)
		{
			throw new ArgumentNullException(nameof(helperStreamInstancePool));
		}

		
		_streamSegmentInstancePool = streamSegmentInstancePool;
		_helperStreamInstancePool = helperStreamInstancePool;
	}


	/// <inheritdoc/>
	public override bool IsSupported([DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors | DynamicallyAccessedMemberTypes.NonPublicConstructors | DynamicallyAccessedMemberTypes.PublicMethods | DynamicallyAccessedMemberTypes.NonPublicMethods | DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicNestedTypes | DynamicallyAccessedMemberTypes.NonPublicNestedTypes | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties)] Type typeOfModel)
	{
		// Inherit is false, so DataContractAttribute must be declared on the type itself rather
		// than on a base class.
		return base.IsSupported(typeOfModel) && typeOfModel.GetCustomAttribute<DataContractAttribute>(false) != null;
	}


	/// <inheritdoc/>
	protected override ICoreSerializer<TModel> CreateSerializer<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors | DynamicallyAccessedMemberTypes.NonPublicConstructors | DynamicallyAccessedMemberTypes.PublicMethods | DynamicallyAccessedMemberTypes.NonPublicMethods | DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicNestedTypes | DynamicallyAccessedMemberTypes.NonPublicNestedTypes | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties)] TModel>(ICoreSerializerLengthPrefixProcessor defaultLengthPrefixProcessor, object?[]? parameters)
	{
		// Builds a DataContractSerializer for TModel with the selected settings and returns it
		// wrapped in the format's serializer class.
		DataContractSerializerSettings serializerSettings;
		FilterParameters(parameters, out serializerSettings);


		var serializer = new DataContractSerializer(typeof(TModel), serializerSettings);


		return new CoreXmlDataContractSerializer<TModel>(this, defaultLengthPrefixProcessor, serializer, this._streamSegmentInstancePool, this._helperStreamInstancePool);
	}


	/// <inheritdoc/>
	protected override ICoreSerializer<TModelInterface> CreateSerializer<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors | DynamicallyAccessedMemberTypes.NonPublicConstructors | DynamicallyAccessedMemberTypes.PublicMethods | DynamicallyAccessedMemberTypes.NonPublicMethods | DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicNestedTypes | DynamicallyAccessedMemberTypes.NonPublicNestedTypes | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties)] TModelInterface, [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors | DynamicallyAccessedMemberTypes.NonPublicConstructors | DynamicallyAccessedMemberTypes.PublicMethods | DynamicallyAccessedMemberTypes.NonPublicMethods | DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicNestedTypes | DynamicallyAccessedMemberTypes.NonPublicNestedTypes | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties)] TModelClass>(ICoreSerializerLengthPrefixProcessor defaultLengthPrefixProcessor, object?[]? parameters)
	{
		DataContractSerializerSettings serializerSettings;
		FilterParameters(parameters, out serializerSettings);


		// The DataContractSerializer is built for the concrete TModelClass, while the returned
		// serializer is typed to TModelInterface.
		var serializer = new DataContractSerializer(typeof(TModelClass), serializerSettings);


		return new CoreXmlDataContractSerializer<TModelInterface>(this, defaultLengthPrefixProcessor, serializer, this._streamSegmentInstancePool, this._helperStreamInstancePool);
	}
}
