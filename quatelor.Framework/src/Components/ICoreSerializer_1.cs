/*
 * Defines a serializer typed to TModel that adds typed serialize and deserialize method sets.
 * UseEncoding is redeclared with new so that chained calls keep the typed interface.
 */
namespace quatelor.Framework.Components;

using quatelor.Framework.MemberTemplates;
using System.Text;

public interface ICoreSerializer<TModel> : ICoreSerializer, ICoreSerializeMethods<TModel>, ICoreSerializeAsyncMethods<TModel>, ICoreDeserializeMethods<TModel>, ICoreDeserializeAsyncMethods<TModel> where TModel : class
{
    new ICoreSerializer<TModel> UseEncoding(Encoding encoding);
}
