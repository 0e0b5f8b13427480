/*
 * Typed asynchronous serialization: TModel, a reference type, is written to a Stream, optionally
 * through an ICoreSerializerLengthPrefixProcessor, with a CancellationToken.
 */
using quatelor.Framework.Components;

using System.IO;

using System.Threading;

using System.Threading.Tasks;

namespace quatelor.Framework.MemberTemplates {

    public interface ICoreSerializeAsyncMethods<in TModel> where TModel : class {
        ValueTask SerializeAsync(TModel model, Stream stream, CancellationToken cancellationToken);
        ValueTask SerializeAsync(TModel model, Stream stream, ICoreSerializerLengthPrefixProcessor lengthPrefixProcessor, CancellationToken cancellationToken);
    }
}
