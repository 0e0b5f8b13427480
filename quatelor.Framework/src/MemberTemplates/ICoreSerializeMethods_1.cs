/*
 * Typed synchronous serialization of a TModel to a Stream, or to an ICoreQueueInput<byte>, which
 * requires an ICoreSerializerLengthPrefixProcessor.
 */
using quatelor.Framework.Components;

using quatelor.Framework.Models;

using System.IO;

namespace quatelor.Framework.MemberTemplates {

    public interface ICoreSerializeMethods<in TModel> where TModel : class {
        void Serialize(TModel model, Stream stream);
        void Serialize(TModel model, Stream stream, ICoreSerializerLengthPrefixProcessor lengthPrefixProcessor);
        void Serialize(TModel model, ICoreQueueInput<byte> queue, ICoreSerializerLengthPrefixProcessor lengthPrefixProcessor);
    }
}
