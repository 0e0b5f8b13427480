/*
 * Turns a model object into HttpContent through a wrapped serializer and exposes content type and
 * encoding strings that may be null. Results come back inside owner tokens, and the async form
 * returns a ValueTask. The generic interface narrows the serializer with new and adds methods
 * typed on the model.
 */
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components;

public interface ICoreHttpContentSerializer
{
	ICoreSerializer Serializer { get; }

	string? ContentType { get; }
	string? Encoding { get; }

	ICoreOwnerToken<HttpContent> SerializeObjectAsHttpContent(object model);

	ValueTask<ICoreOwnerToken<HttpContent>> SerializeObjectAsHttpContentAsync(object model, CancellationToken cancellationToken);
}

public interface ICoreHttpContentSerializer<TModel> : ICoreHttpContentSerializer
	where TModel : class
{
	new ICoreSerializer<TModel> Serializer { get; }

	ICoreOwnerToken<HttpContent> SerializeAsHttpContent(TModel model);

	ValueTask<ICoreOwnerToken<HttpContent>> SerializeAsHttpContentAsync(TModel model, CancellationToken cancellationToken);
}
