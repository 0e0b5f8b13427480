/*
 * Adds length-prefix framing for seekable streams and byte queues on top of the unprefixed
 * Serialize(model, stream) and Deserialize(stream) that derived classes such as
 * CoreJsonTextSerializer provide. On write, a length prefix is placed before each payload, and the
 * processor decides its size and encoding. On read, the prefix is read first and its length is
 * kept in CoreDeserializeState. The payload is decoded only once all its bytes are present; until
 * then null is returned so the caller can retry with more data. Pooled MemoryStreams and stream
 * segments are borrowed for each call and recycled in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using quatelor.Framework.MemberTemplates;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components
{
	public abstract class CoreSerializer<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors | DynamicallyAccessedMemberTypes.NonPublicConstructors | DynamicallyAccessedMemberTypes.PublicMethods | DynamicallyAccessedMemberTypes.NonPublicMethods | DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicNestedTypes | DynamicallyAccessedMemberTypes.NonPublicNestedTypes | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties)] TModel> : CoreSerializerBase<TModel>
		where TModel : class
	{
		#region Fields

		/// <summary>
		/// Supplies views onto part of a seekable stream, so the unprefixed deserializer sees
		/// exactly one payload.
		/// </summary>
		private readonly ICoreInstancePoolDisposable<ICoreStreamSegment> _streamSegmentInstancePool;
		private readonly ICoreInstancePoolDisposable<MemoryStream> _helperStreamInstancePool;

		#endregion

		#region Constructors

		protected CoreSerializer(ICoreSerializerFormat format, ICoreSerializerLengthPrefixProcessor defaultLengthPrefixProcessor, ICoreInstancePoolDisposable<ICoreStreamSegment> streamSegmentInstancePool, ICoreInstancePoolDisposable<MemoryStream> helperStreamInstancePool, System.Text.Encoding encoding, Func<System.Text.Encoding, ICoreSerializer<TModel>> createEncodingSpecificSerializer)
			: base(format, defaultLengthPrefixProcessor, encoding, createEncodingSpecificSerializer)
		{
			if (streamSegmentInstancePool == null)
				throw new ArgumentNullException(nameof(streamSegmentInstancePool));

			if (helperStreamInstancePool == null)
				throw new ArgumentNullException(nameof(helperStreamInstancePool));

			_streamSegmentInstancePool = streamSegmentInstancePool;
			_helperStreamInstancePool = helperStreamInstancePool;
		}

		#endregion

		public override void Serialize(TModel model, Stream stream, ICoreSerializerLengthPrefixProcessor lengthPrefixProcessor)
		{
			if (model == null)
				throw new ArgumentNullException(nameof(model));
			if (stream == null)
				throw new ArgumentNullException(nameof(stream));
			if (lengthPrefixProcessor == null)
				throw new ArgumentNullException(nameof(lengthPrefixProcessor));

			SerializeInternal(model, stream, lengthPrefixProcessor);
		}

		public override void Serialize(TModel model, ICoreQueueInput<byte> queue, ICoreSerializerLengthPrefixProcessor lengthPrefixProcessor)
		{
			if (model == null)
				throw new ArgumentNullException(nameof(model));
			if (queue == null)
				throw new ArgumentNullException(nameof(queue));
			if (lengthPrefixProcessor == null)
				throw new ArgumentNullException(nameof(lengthPrefixProcessor));

			// MemoryStream can seek, so with a fixed-size prefix this goes through Case B inside
			// the helper, and the enqueued bytes include the prefix.
			MemoryStream stream = _helperStreamInstancePool.GetInstance();
			try
			{
				SerializeInternal(model, stream, lengthPrefixProcessor);
				// Length cuts off the unused capacity that GetBuffer may expose.
				queue.Enqueue(new ArraySegment<byte>(stream.GetBuffer(), 0, (int)stream.Length));
			}
			finally
			{
				_helperStreamInstancePool.Recycle(stream);
			}
		}

		private void SerializeInternal(TModel model, Stream stream, ICoreSerializerLengthPrefixProcessor lengthPrefixProcessor)
		{
			int numLengthPrefixBytes = lengthPrefixProcessor.SizeOfLengthPrefix;
			// Case A covers a prefix size that is not fixed in advance (zero or less) and a stream
			// that cannot seek. In both cases the payload length has to be known before the prefix
			// is written.
			if (numLengthPrefixBytes <= 0 || !stream.CanSeek)
			{
				// Case A. Serialize in MemoryStream and copy to given stream.
				MemoryStream helperStream = _helperStreamInstancePool.GetInstance();
				try
				{
					Serialize(model, helperStream);
					long dataLength = helperStream.Length;
					lengthPrefixProcessor.WriteLength(stream, dataLength);
					// Stream.Write takes an int count, so larger payloads are copied with CopyTo
					// instead.
					if (dataLength <= int.MaxValue)
						stream.Write(helperStream.GetBuffer(), 0, (int)dataLength);
					else
					{
						// Writing left the helper positioned at its end, so it is rewound before
						// copying.
						helperStream.Position = 0;
						helperStream.CopyTo(stream);
					}
				}
				finally
				{
					_helperStreamInstancePool.Recycle(helperStream);
				}
				return;
			}

			// Case B. Given stream can seek.
			long lengthPrefixPosition = stream.Position;
			// Worked example: at position 100 with a 4-byte prefix, the payload starts at 104. If
			// it ends at 154, the value 50 is written at 100 and the position returns to 154.
			long dataStartPosition = lengthPrefixPosition + numLengthPrefixBytes;
			// The stream is extended so the reserved prefix bytes exist before the payload is
			// written after them.
			if (dataStartPosition > stream.Length)
				stream.SetLength(dataStartPosition);
			stream.Position = dataStartPosition;
			Serialize(model, stream);
			long dataEndPosition = stream.Position;
			stream.Position = lengthPrefixPosition;
			// WriteLength must write exactly SizeOfLengthPrefix bytes, or it would overwrite
			// payload bytes or leave a gap.
			lengthPrefixProcessor.WriteLength(stream, dataEndPosition - dataStartPosition);
			stream.Position = dataEndPosition;
		}

		public override TModel Deserialize(Stream stream, ICoreSerializerLengthPrefixProcessor lengthPrefixProcessor, CoreDeserializeState state)
		{
			if (stream == null)
				throw new ArgumentNullException(nameof(stream));
			if (lengthPrefixProcessor == null)
				throw new ArgumentNullException(nameof(lengthPrefixProcessor));
			if (state == null)
				throw new ArgumentNullException(nameof(state));

			// Seeking is needed to measure the remaining bytes and to rewind after a failed parse.
			if (!stream.CanSeek)
				throw new CoreStreamCanNotSeekException(nameof(stream));

			// The state carries a length read on an earlier call, so a retry after more data
			// arrives skips the prefix.
			if (!state.LengthIsRead)
			{
				(bool success, long length) = lengthPrefixProcessor.ReadLength(stream);
				if (!success)
					return null;
				state.Set(length);
			}

			// The payload is incomplete, for example a length of 50 with 30 bytes remaining. The
			// stored length is kept for the next call.
			if (stream.Length - stream.Position < state.Length)
				return null;

			ICoreStreamSegment segmentStream = _streamSegmentInstancePool.GetInstance();
			try
			{
				// The segment covers the range from Position to Position plus Length.
				segmentStream.Set(stream, stream.Position, state.Length);
				try
				{
					TModel deserializedItem = Deserialize(segmentStream.SegmentStream);
					// Null already signals incomplete data, so a null result from a complete
					// payload is raised as an error.
					if (deserializedItem == null)
						throw new CoreDeserializedObjectExpectedException();
					// Clearing the state makes the next call read a new prefix.
					state.Reset();
					return deserializedItem;
				}
				catch
				{
					// On failure the stream is rewound to the payload start just after the prefix,
					// and the stored length stays set.
					stream.Position = segmentStream.Offset;
					throw;
				}
			}
			finally
			{
				_streamSegmentInstancePool.Recycle(segmentStream);
			}
		}

		public override TModel Deserialize(ICoreQueueOutput<byte> queue, ICoreSerializerLengthPrefixProcessor lengthPrefixProcessor, CoreDeserializeState state)
		{
			if (queue == null)
				throw new ArgumentNullException(nameof(queue));
			if (lengthPrefixProcessor == null)
				throw new ArgumentNullException(nameof(lengthPrefixProcessor));
			if (state == null)
				throw new ArgumentNullException(nameof(state));

			if (!state.LengthIsRead)
			{
				(bool success, long length) = lengthPrefixProcessor.ReadLength(queue);
				if (!success)
					return null;
				state.Set(length);
			}

			// The queue's CopyTo and Skip take int counts, so longer payloads are rejected.
			if (state.Length > int.MaxValue)
				throw new CoreArgumentValueTooHighException(nameof(state.Length), state.Length, int.MaxValue);

			if (queue.Count < state.Length)
				return null;

			MemoryStream stream = _helperStreamInstancePool.GetInstance();
			try
			{
				// SetLength makes sure GetBuffer holds at least Length bytes for the copy.
				stream.SetLength(state.Length);
				// Bytes are copied from the front of the queue without removing them. Only a
				// successful parse skips them, so a failure leaves the payload queued.
				queue.CopyTo(0, stream.GetBuffer(), 0, (int)state.Length);
				TModel deserializedItem = Deserialize(stream);
				if (deserializedItem == null)
					throw new CoreDeserializedObjectExpectedException();
				queue.Skip((int)state.Length);
				state.Reset();
				return deserializedItem;
			}
			finally
			{
				_helperStreamInstancePool.Recycle(stream);
			}
		}
	}
}
