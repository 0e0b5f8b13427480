/*
 * Describes a serializer bound to one model type and one format, exposing its encoding and default
 * length-prefix processor, and inheriting the synchronous and asynchronous serialize and
 * deserialize method sets.
 */
namespace quatelor.Framework.Components;

using quatelor.Framework.MemberTemplates;
using quatelor.Framework.Models;
using System.Reflection;
using System.Text;

public interface ICoreSerializer : ICoreSerializeMethods, ICoreSerializeAsyncMethods, ICoreDeserializeMethods, ICoreDeserializeAsyncMethods
{
    Type TypeOfModel { get; }
    TypeInfo TypeInfoOfModel { get; }
    ICoreSerializerFormat Format { get; }
    ICoreSerializerLengthPrefixProcessor? DefaultLengthPrefixProcessor { get; }
    bool IsEncodingSpecific { get; }
    Encoding Encoding { get; }

    ICoreSerializer UseEncoding(Encoding encoding);
}
