/*
 * Creates stream segments and wrappers after turning two tri-state access requests into concrete
 * read and write flags. One private resolver decides the flags, and the two public GetEffective
 * methods return that same result to callers. Each creation method first rejects a request that
 * resolves to neither reading nor writing. It then checks the base stream and, for segments, the
 * offset and length bounds before constructing a CoreStreamSegment. A wrapper is built as a
 * segment with offset 0 and length -1.
 */
using System;
using System.IO;
using quatelor.Framework.Enums;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Helpers;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components
{
	public sealed class CoreStreamFactory : ICoreStreamFactory
	{
		// Static -> Methods

		private static (
				bool canRead,
				bool canWrite)
			GetEffectiveStreamAccess(
				eCoreTriState canRead,
				eCoreTriState canWrite)
		{
			// An explicit read setting wins and write falls back to its opposite: False/UseDefault
			// gives (false, true), True/UseDefault gives (true, false). Setting only write likewise
			// makes read its opposite, and both UseDefault gives full access.
			switch (canRead)
			{
				case eCoreTriState.False: return (false, canWrite.ToNullableBoolean() ?? true);
				case eCoreTriState.True: return (true, canWrite.ToNullableBoolean() ?? false);
			}

			switch (canWrite)
			{
				case eCoreTriState.False: return (true, false);
				case eCoreTriState.True: return (false, true);
			}

			return (true, true);
		}

		// Methods

		// Methods -> ICoreStreamFactory

		public (bool AllowReading, bool AllowWriting)
			GetEffectiveStreamSegmentAccess(
				eCoreTriState canRead,
				eCoreTriState canWrite)
		{
			return
				GetEffectiveStreamAccess(
					canRead: canRead,
					canWrite: canWrite);
		}

		public ICoreStreamSegment CreateSegment(
			Stream baseStream,
			long offset,
			long length,
			NCObject a = null,
			eCoreTriState canRead = eCoreTriState.UseDefault,
			eCoreTriState canWrite = eCoreTriState.UseDefault)
		{
			// The access check runs before the null check, so a request that resolves to no access
			// throws the invalid-operation exception even when baseStream is null.
			var (effectiveCanRead, effectiveCanWrite) = GetEffectiveStreamAccess(canRead, canWrite);

			if (effectiveCanRead == false && effectiveCanWrite == false)
				throw new CoreInvalidOperationException(target: this, callerMemberName: nameof(CreateSegment));

			if (baseStream == null) throw new ArgumentNullException(nameof(baseStream));

			// Only the directions actually granted are checked against the stream, so a read-only
			// segment may sit on a stream that cannot write.
			if (effectiveCanRead)
				if (baseStream.CanRead == false)
					throw new CoreStreamCanNotReadException(paramName: nameof(baseStream));

			if (effectiveCanWrite)
				if (baseStream.CanWrite == false)
					throw new CoreStreamCanNotWriteException(paramName: nameof(baseStream));

			// Seeking is required whatever access is granted. Checking it here means the Length
			// reads below are never reached on a stream that cannot seek.
			if (baseStream.CanSeek == false)
				throw new CoreStreamCanNotSeekException(paramName: nameof(baseStream));

			if (offset < 0)
				throw new CoreArgumentValueTooLowException(paramName: nameof(offset), actualValue: offset, lowerBoundary: 0);

			// An offset equal to Length is allowed, and it leaves room only for a zero-length
			// segment.
			if (offset > baseStream.Length)
				throw new CoreArgumentValueTooHighException(paramName: nameof(offset), actualValue: offset, upperBoundary: baseStream.Length);

			if (length < 0)
				throw new CoreArgumentValueTooLowException(paramName: nameof(length), actualValue: length, lowerBoundary: 0);

			// Example: a 100-byte stream with offset 40 gives maxLength 60, so length 60 ends
			// exactly at the end of the stream and length 61 is rejected.
			var maxLength = (baseStream.Length - offset);

			if (length > maxLength)
				throw new CoreArgumentValueTooHighException(paramName: nameof(length), actualValue: length, upperBoundary: maxLength);

			return
				new CoreStreamSegment(
					baseStream,
					offset,
					length,
					effectiveCanRead,
					effectiveCanWrite);
		}

		public ICoreStreamSegment CreateSegment(
			NCObject a = null,
			eCoreTriState canRead = eCoreTriState.UseDefault,
			eCoreTriState canWrite = eCoreTriState.UseDefault)
		{
			// This overload applies the same access rules but takes no base stream, so no stream,
			// offset or length checks follow.
			var (effectiveCanRead, effectiveCanWrite) = GetEffectiveStreamAccess(canRead, canWrite);

			if (effectiveCanRead == false && effectiveCanWrite == false)
				throw new CoreInvalidOperationException(target: this, callerMemberName: nameof(CreateSegment));

			return
				new CoreStreamSegment(
					canRead: effectiveCanRead,
					canWrite: effectiveCanWrite);
		}

		public (bool AllowReading, bool AllowWriting)
			GetEffectiveStreamWrapperAccess(
				eCoreTriState canRead,
				eCoreTriState canWrite)
		{
			return
				GetEffectiveStreamAccess(
					canRead: canRead,
					canWrite: canWrite);
		}

		public Stream CreateWrapper(
			Stream baseStream,
			NCObject a = null,
			eCoreTriState canRead = eCoreTriState.UseDefault,
			eCoreTriState canWrite = eCoreTriState.UseDefault)
		{
			var (effectiveCanRead, effectiveCanWrite) = GetEffectiveStreamAccess(canRead, canWrite);

			if (effectiveCanRead == false && effectiveCanWrite == false)
				throw new CoreInvalidOperationException(target: this, callerMemberName: nameof(CreateWrapper));

			if (baseStream == null) throw new ArgumentNullException(nameof(baseStream));

			// Unlike CreateSegment, no seekability or bounds check is made here, and the wrapper
			// is given segment length -1 instead of a value read from the stream.
			return
				new CoreStreamSegment(
					baseStream: baseStream,
					segmentOffset: 0,
					segmentLength: -1,
					canRead: effectiveCanRead,
					canWrite: effectiveCanWrite);
		}
	}
}
