/*
 * Synchronous counterpart of the async deserialization contract, with untyped and typed forms.
 * Besides Stream input, both forms accept an ICoreQueueOutput<byte> as the byte source. These
 * queue overloads exist only in the full shape, with a length-prefix processor and a
 * CoreDeserializeState.
 */
using System.IO;
using quatelor.Framework.Components;
using quatelor.Framework.Models;

namespace quatelor.Framework.MemberTemplates;

public interface ICoreDeserializeMethods {
    object DeserializeObject( Stream stream );

    object DeserializeObject( Stream stream
                            , ICoreSerializerLengthPrefixProcessor lengthPrefixProcessor
                            , CoreDeserializeState state );

    object DeserializeObject( ICoreQueueOutput<byte> queue
                            , ICoreSerializerLengthPrefixProcessor lengthPrefixProcessor
                            , CoreDeserializeState state );
}

/// <summary>
/// TModel is covariant, so an ICoreDeserializeMethods&lt;Derived&gt; serves where one for a base
/// model type is asked for.
/// </summary>
public interface ICoreDeserializeMethods<out TModel>
   where TModel : class {

    TModel Deserialize( Stream stream );

    TModel Deserialize( Stream stream
                      , ICoreSerializerLengthPrefixProcessor lengthPrefixProcessor
                      , CoreDeserializeState state );

    TModel Deserialize( ICoreQueueOutput<byte> queue
                      , ICoreSerializerLengthPrefixProcessor lengthPrefixProcessor
                      , CoreDeserializeState state );
}
