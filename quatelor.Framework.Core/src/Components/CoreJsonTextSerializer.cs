/*
 * Writes a model as UTF-8 JSON and reads it back, using the given JsonTypeInfo metadata for both
 * directions, and serves as the unprefixed Serialize and Deserialize pair that CoreSerializer's
 * length-prefix framing calls. Writing goes straight into the target stream. Reading needs the
 * payload as one contiguous byte segment. A MemoryStream whose buffer is exposed is parsed in
 * place, and any other stream is first copied into a pooled helper MemoryStream that goes back to
 * the pool afterwards. The sync and async reads differ only in how that copy is made.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;
using System.Threading;
using System.Threading.Tasks;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components
{
	/// <summary>
	/// Callers work with TModelInterface, but the JSON metadata describes TModelClass, so Serialize
	/// casts down to it and throws InvalidCastException for any other implementation of the
	/// interface.
	/// </summary>
	internal sealed class CoreJsonTextSerializer<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors | DynamicallyAccessedMemberTypes.NonPublicConstructors | DynamicallyAccessedMemberTypes.PublicMethods | DynamicallyAccessedMemberTypes.NonPublicMethods | DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicNestedTypes | DynamicallyAccessedMemberTypes.NonPublicNestedTypes | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties)] TModelClass, [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors | DynamicallyAccessedMemberTypes.NonPublicConstructors | DynamicallyAccessedMemberTypes.PublicMethods | DynamicallyAccessedMemberTypes.NonPublicMethods | DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicNestedTypes | DynamicallyAccessedMemberTypes.NonPublicNestedTypes | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties)] TModelInterface> : CoreSerializer<TModelInterface>
		where TModelClass : class, TModelInterface
		where TModelInterface : class
	{
		#region Fields

		/// <summary>
		/// The base class keeps its own copy of this pool privately, so it is stored again here for
		/// the Deserialize overloads to borrow from.
		/// </summary>
		private readonly ICoreInstancePoolDisposable<MemoryStream> _helperStreamInstancePool;
		private readonly JsonTypeInfo<TModelClass> _jsonTypeInfo;
		private readonly JsonWriterOptions _writerOptions;
		private readonly JsonReaderOptions _readerOptions;

		#endregion

		#region Constructors

		internal CoreJsonTextSerializer(ICoreSerializerFormat format, ICoreSerializerLengthPrefixProcessor defaultLengthPrefixProcessor, ICoreInstancePoolDisposable<ICoreStreamSegment> streamSegmentInstancePool, ICoreInstancePoolDisposable<MemoryStream> helperStreamInstancePool, JsonTypeInfo<TModelClass> jsonTypeInfo, JsonWriterOptions writerOptions, JsonReaderOptions readerOptions)
			: base(format, defaultLengthPrefixProcessor, streamSegmentInstancePool, helperStreamInstancePool, null, null)
		{
			// Only this argument is checked here, because the base constructor runs first and
			// already rejects null pools.
			if (jsonTypeInfo == null)
				throw new ArgumentNullException(nameof(jsonTypeInfo));
			_helperStreamInstancePool = helperStreamInstancePool;
			_jsonTypeInfo = jsonTypeInfo;
			_writerOptions = writerOptions;
			_readerOptions = readerOptions;
		}

		#endregion

		public override void Serialize(TModelInterface model, Stream stream)
		{
			if (model == null)
				throw new ArgumentNullException(nameof(model));
			if (stream == null)
				throw new ArgumentNullException(nameof(stream));
			using Utf8JsonWriter jsonWriter = new Utf8JsonWriter(stream, _writerOptions);
			// The using declaration disposes the writer when the method returns, and disposing
			// flushes its buffered bytes into the stream.
			JsonSerializer.Serialize(jsonWriter, (TModelClass)model, _jsonTypeInfo);
		}

		public override TModelInterface Deserialize(Stream stream)
		{
			if (stream == null)
				throw new ArgumentNullException(nameof(stream));
			// A MemoryStream with an exposed buffer is parsed in place with no copy. Only the
			// part from the current position onward is read, as with other streams.
			if (!(stream is MemoryStream ms) || !ms.TryGetBuffer(out ArraySegment<byte> buffer))
			{
				ms = _helperStreamInstancePool.GetInstance();
				try
				{
					stream.CopyTo(ms);
					// GetBuffer can return spare capacity beyond the written data, so the segment
					// is cut to Length.
					buffer = new ArraySegment<byte>(ms.GetBuffer(), 0, (int)ms.Length);
					// Parsing happens inside the try because the segment shares the pooled buffer,
					// which the finally block hands back.
					return Deserialize(buffer);
				}
				finally
				{
					_helperStreamInstancePool.Recycle(ms);
				}
			}
			// Position is clamped to Count, so a position past the end yields an empty segment
			// instead of throwing. For example, with 10 buffered bytes and Position 4, bytes 4 to
			// 9 are parsed. The stream's Position is not moved.
			buffer = buffer.Slice((int)Math.Min(ms.Position, buffer.Count));
			return Deserialize(buffer);
		}

		public override async ValueTask<TModelInterface> DeserializeAsync(Stream stream, CancellationToken cancellationToken)
		{
			if (stream == null)
				throw new ArgumentNullException(nameof(stream));
			if (!(stream is MemoryStream ms) || !ms.TryGetBuffer(out ArraySegment<byte> buffer))
			{
				ms = _helperStreamInstancePool.GetInstance();
				try
				{
					// The token cancels only the copy; the parse that follows is synchronous.
					await stream.CopyToAsync(ms, cancellationToken).ConfigureAwait(false);
					buffer = new ArraySegment<byte>(ms.GetBuffer(), 0, (int)ms.Length);
					return Deserialize(buffer);
				}
				finally
				{
					_helperStreamInstancePool.Recycle(ms);
				}
			}
			buffer = buffer.Slice((int)Math.Min(ms.Position, buffer.Count));
			return Deserialize(buffer);
		}

		/// <summary>
		/// Utf8JsonReader is a ref struct and cannot live inside an async method, so both read
		/// paths parse in this synchronous helper.
		/// </summary>
		private TModelInterface Deserialize(ArraySegment<byte> buffer)
		{
			Utf8JsonReader jsonReader = new Utf8JsonReader(buffer, _readerOptions);
			// A JSON literal null yields null here, which CoreSerializer's framed Deserialize
			// turns into an exception.
			return JsonSerializer.Deserialize(ref jsonReader, _jsonTypeInfo);
		}
	}
}
