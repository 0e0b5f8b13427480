/*
 * Serializes an untyped object to a Stream asynchronously, optionally through an
 * ICoreSerializerLengthPrefixProcessor, with a CancellationToken, returning a ValueTask.
 */
using quatelor.Framework.Components;

using System.IO;

using System.Threading;

using System.Threading.Tasks;

namespace quatelor.Framework.MemberTemplates {

    public interface ICoreSerializeAsyncMethods {
        ValueTask SerializeObjectAsync(object model, Stream stream, CancellationToken cancellationToken);
        ValueTask SerializeObjectAsync(object model, Stream stream, ICoreSerializerLengthPrefixProcessor lengthPrefixProcessor, CancellationToken cancellationToken);
    }
}
