/*
 * Declares asynchronous deserialization from a Stream, in one form that returns object and one
 * that returns a typed reference model. Each form has a short overload taking only the stream and
 * a cancellation token. Each also has a full overload that adds an
 * ICoreSerializerLengthPrefixProcessor and a CoreDeserializeState.
 */
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using quatelor.Framework.Components;
using quatelor.Framework.Models;

namespace quatelor.Framework.MemberTemplates;

public interface ICoreDeserializeAsyncMethods {

    ValueTask<object> DeserializeObjectAsync( Stream stream
                                            , CancellationToken cancellationToken );

    ValueTask<object> DeserializeObjectAsync( Stream stream
                                            , ICoreSerializerLengthPrefixProcessor lengthPrefixProcessor
                                            , CoreDeserializeState state
                                            , CancellationToken cancellationToken );
}

public interface ICoreDeserializeAsyncMethods<TModel>
   where TModel : class {

    ValueTask<TModel> DeserializeAsync( Stream stream
                                      , CancellationToken cancellationToken );

    /// <summary>
    /// TModel is limited to classes but is not declared covariant, unlike ICoreDeserializeMethods,
    /// because a ValueTask&lt;TModel&gt; result does not allow out variance.
    /// </summary>
    ValueTask<TModel> DeserializeAsync( Stream stream
                                      , ICoreSerializerLengthPrefixProcessor lengthPrefixProcessor
                                      , CoreDeserializeState state
                                      , CancellationToken cancellationToken );
}
