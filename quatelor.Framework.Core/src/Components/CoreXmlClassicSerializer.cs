/*
 * Serializes one model type with XmlSerializer, using the namespaces and the sync or async reader
 * and writer settings prepared by the format. To write, it borrows a string writer from a pool and
 * builds the XML text in that writer's StringBuilder through a StringWriter that reports the
 * serializer's encoding. It then copies the text into the target stream in that encoding and
 * recycles the pooled instance in a finally block. To read, it parses straight from the caller's
 * stream with an XmlReader.
 */
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components;

internal sealed class CoreXmlClassicSerializer<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors | DynamicallyAccessedMemberTypes.NonPublicConstructors | DynamicallyAccessedMemberTypes.PublicMethods | DynamicallyAccessedMemberTypes.NonPublicMethods | DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicNestedTypes | DynamicallyAccessedMemberTypes.NonPublicNestedTypes | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties)] TModel> : CoreSerializer<TModel>
	where TModel : class
{
	private readonly XmlSerializer _serializer;
	private readonly XmlSerializerNamespaces _serializerNamespaces;
	private readonly XmlReaderSettings _syncReaderSettings;
	private readonly XmlReaderSettings _asyncReaderSettings;
	private readonly XmlWriterSettings _syncWriterSettings;
	private readonly XmlWriterSettings _asyncWriterSettings;
	private readonly ICoreInstancePoolDisposable<ICoreStringWriter> _helperStringWriterInstancePool;


	/// <summary>
	/// The encoding and the factory for encoding-specific serializers go to the base class; this
	/// class keeps only the XML-specific pieces.
	/// </summary>
	internal CoreXmlClassicSerializer(ICoreSerializerFormat format, ICoreSerializerLengthPrefixProcessor defaultLengthPrefixProcessor, XmlSerializer serializer, XmlSerializerNamespaces serializerNamespaces, XmlReaderSettings syncReaderSettings, XmlReaderSettings asyncReaderSettings, XmlWriterSettings syncWriterSettings, XmlWriterSettings asyncWriterSettings, ICoreInstancePoolDisposable<ICoreStreamSegment> streamSegmentInstancePool, ICoreInstancePoolDisposable<MemoryStream> helperStreamInstancePool, ICoreInstancePoolDisposable<ICoreStringWriter> helperStringWriterInstancePool, Encoding encoding, Func<Encoding, ICoreSerializer<TModel>> createEncodingSpecificSerializer)
		: base(format, defaultLengthPrefixProcessor, streamSegmentInstancePool, helperStreamInstancePool, encoding, createEncodingSpecificSerializer)
	{
		_serializer = serializer;
		_serializerNamespaces = serializerNamespaces;
		_syncReaderSettings = syncReaderSettings;
		_asyncReaderSettings = asyncReaderSettings;
		_syncWriterSettings = syncWriterSettings;
		_asyncWriterSettings = asyncWriterSettings;
		_helperStringWriterInstancePool = helperStringWriterInstancePool;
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


		var buffer = _helperStringWriterInstancePool.GetInstance();
		try
		{
			StringBuilder stringBuilder = buffer.StringBuilder;


			// StringWriter normally reports UTF-16. Overriding it makes the XmlWriter see
			// this.Encoding, so anything it writes about the encoding matches the bytes produced
			// by the copy below.
			using (var textWriter = new EncodingStringWriter(stringBuilder, this.Encoding))
			using (XmlWriter writer = XmlWriter.Create(textWriter, this._syncWriterSettings))
			{
				this._serializer.Serialize(writer, model, this._serializerNamespaces);
				// Flushing makes the StringBuilder hold the complete document before its text is
				// copied to the stream.
				writer.Flush();
			}


			buffer.CopyTo(stream, this.Encoding);
		}
		finally
		{
			// In finally so the pooled writer is returned even when serialization or the copy
			// throws.
			_helperStringWriterInstancePool.Recycle(buffer);
		}
	}


	/// <inheritdoc/>
	public override async ValueTask SerializeAsync(TModel model, Stream stream, CancellationToken cancellationToken)
	{
		if (model is null)
		{
			throw new ArgumentNullException(nameof(model));
		}

		if (stream is null)
		{
			throw new ArgumentNullException(nameof(stream));
		}


		var buffer = _helperStringWriterInstancePool.GetInstance();
		try
		{
			StringBuilder stringBuilder = buffer.StringBuilder;


			using (var textWriter = new EncodingStringWriter(stringBuilder, this.Encoding))
			using (XmlWriter writer = XmlWriter.Create(textWriter, this._asyncWriterSettings))
			{
				// XmlSerializer.Serialize itself runs synchronously; only the flush and the copy
				// are awaited, and the cancellation token reaches only the copy.
				this._serializer.Serialize(writer, model, this._serializerNamespaces);
				await writer.FlushAsync().ConfigureAwait(false);
			}


			await buffer.CopyToAsync(stream, this.Encoding, cancellationToken).ConfigureAwait(false);
		}
		finally
		{
			_helperStringWriterInstancePool.Recycle(buffer);
		}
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


		// With the default reader settings CloseInput is false, so disposing the reader leaves the
		// caller's stream open. A root element that does not match the model type makes
		// XmlSerializer throw InvalidOperationException.
		using (XmlReader reader = XmlReader.Create(stream, this._syncReaderSettings))
		{
			TModel result;
			result = (TModel)_serializer.Deserialize(reader)!;


			return result;
		}
	}


	/// <inheritdoc/>
	public override ValueTask<TModel> DeserializeAsync(Stream stream, CancellationToken cancellationToken)
	{
		if (stream is null)
		{
			throw new ArgumentNullException(nameof(stream));
		}


		// The whole read completes synchronously inside this call and is returned as an already
		// completed ValueTask; the cancellation token is not consulted.
		using (XmlReader reader = XmlReader.Create(stream, this._asyncReaderSettings))
		{
			TModel result;
			result = (TModel)_serializer.Deserialize(reader)!;


			return new ValueTask<TModel>(result);
		}
	}
	#endregion


	/// <summary>
	/// StringWriter over a caller-owned StringBuilder whose Encoding property returns a fixed,
	/// given encoding instead of StringWriter's UTF-16 default.
	/// </summary>
	private sealed class EncodingStringWriter : StringWriter
	{
		private readonly Encoding _encoding;

		internal EncodingStringWriter(StringBuilder stringBuilder, Encoding encoding)
			: base(stringBuilder)
		{
			_encoding = encoding;
		}

		public override Encoding Encoding => _encoding;
	}
}
