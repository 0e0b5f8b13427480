/*
 * Synchronous serialization of an untyped object to a Stream, or to an ICoreQueueInput<byte>,
 * which requires an ICoreSerializerLengthPrefixProcessor.
 */
using quatelor.Framework.Components;

using quatelor.Framework.Models;

using System.IO;

namespace quatelor.Framework.MemberTemplates {

    public interface ICoreSerializeMethods {
        void SerializeObject(object model, Stream stream);
        void SerializeObject(object model, Stream stream, ICoreSerializerLengthPrefixProcessor lengthPrefixProcessor);
        void SerializeObject(object model, ICoreQueueInput<byte> queue, ICoreSerializerLengthPrefixProcessor lengthPrefixProcessor);
    }
}
