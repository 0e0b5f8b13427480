/*
 * Wraps a DataContractSerializer for one model type. Serialize checks for null arguments and
 * writes the model to the stream with WriteObject, and Deserialize reads one object with
 * ReadObject and casts it to TModel.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components;

internal sealed class CoreXmlDataContractSerializer<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors | DynamicallyAccessedMemberTypes.NonPublicConstructors | DynamicallyAccessedMemberTypes.PublicMethods | DynamicallyAccessedMemberTypes.NonPublicMethods | DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicNestedTypes | DynamicallyAccessedMemberTypes.NonPublicNestedTypes | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties)] TModel> : CoreSerializer<TModel>
	where TModel : class
{
	private readonly DataContractSerializer _serializer;


	/// <summary>
	/// Null is passed to the base class for both the encoding and the encoding-specific serializer
	/// factory, so this serializer has no encoding variants of its own.
	/// </summary>
	internal CoreXmlDataContractSerializer(ICoreSerializerFormat format, ICoreSerializerLengthPrefixProcessor defaultLengthPrefixProcessor, DataContractSerializer serializer, ICoreInstancePoolDisposable<ICoreStreamSegment> streamSegmentInstancePool, ICoreInstancePoolDisposable<MemoryStream> helperStreamInstancePool)
		: base(format, defaultLengthPrefixProcessor, streamSegmentInstancePool, helperStreamInstancePool, null, null)
	{
		this._serializer = serializer;
	}


	#region C
	/// <inheritdoc/>
	public override void Serialize(TModel model, Stream stream)
	{
		if (model is null)
		{
			throw new ArgumentNullException(nameof(model));
		}

		if (stream is null)
		{
			throw new ArgumentNullException(nameof(stream));
		}


		this._serializer.WriteObject(stream, model);
	}
	#endregion


	#region D
	/// <inheritdoc/>
	public override TModel Deserialize(Stream stream)
	{
		if (stream is null)
		{
			throw new ArgumentNullException(nameof(stream));
		}


		// The cast throws InvalidCastException if the stream holds an object that is not a TModel.
		return (TModel)this._serializer.ReadObject(stream)!;
	}
	#endregion
}
