/*
 * Serializes a model into pooled memory and wraps it as HttpContent owned by a token that returns
 * the pooled objects on release. Both the object-typed and typed entry points check the model,
 * then write it into a pooled helper stream. CreateHttpContent wraps that stream in a pooled
 * stream segment and a StreamContent carrying the configured media type. The buffer and segment
 * are the token's key, and ReleaseHttpContentResources is registered to dispose the content and
 * recycle both.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using quatelor.Framework.Exceptions;
using quatelor.Framework.Models;

namespace quatelor.Framework.Components;

internal abstract class CoreHttpContentSerializer : ICoreHttpContentSerializer
{
  public abstract string ContentType { get; }
  public abstract string? Encoding { get; }

  public abstract ICoreOwnerToken<HttpContent> SerializeObjectAsHttpContent(object model);

  public abstract ValueTask<ICoreOwnerToken<HttpContent>> SerializeObjectAsHttpContentAsync(
    object model,
    CancellationToken cancellationToken);

  /// <summary>
  /// Exposes the typed serializer through the non-generic base, since the derived class declares
  /// its own typed Serializer property that hides this one.
  /// </summary>
  public ICoreSerializer Serializer => GetSerializer();
  protected abstract ICoreSerializer GetSerializer();
}

internal sealed partial class CoreHttpContentSerializer<TModel> : CoreHttpContentSerializer,
  ICoreHttpContentSerializer<TModel> where TModel : class
{
  private readonly ICoreOwnerTokenFactory _tokenFactory;
  private readonly ICoreHelperStreamInstancePool _helperStreamInstancePool;
  private readonly ICoreStreamSegmentInstancePool _streamSegmentInstancePool;
  /// <summary>
  /// Supplies both the Content-Type media type and its charset; when it is empty, no Content-Type
  /// header is set.
  /// </summary>
  private readonly CoreContentType _contentType;

  public ICoreSerializer<TModel> Serializer { get; }

  public override string ContentType => _contentType.ContentType;
  public override string? Encoding => _contentType.Encoding;

  internal CoreHttpContentSerializer(ICoreOwnerTokenFactory tokenFactory,
    ICoreHelperStreamInstancePool helperStreamInstancePool,
    ICoreStreamSegmentInstancePool streamSegmentInstancePool,
    ICoreSerializer<TModel> serializer,
    CoreContentType contentType)
  {
    if (tokenFactory == null) throw new ArgumentNullException(nameof(tokenFactory));
    if (helperStreamInstancePool == null) throw new ArgumentNullException(nameof(helperStreamInstancePool));
    if (streamSegmentInstancePool == null) throw new ArgumentNullException(nameof(streamSegmentInstancePool));
    if (serializer == null) throw new ArgumentNullException(nameof(serializer));

    _tokenFactory = tokenFactory;
    _helperStreamInstancePool = helperStreamInstancePool;
    _streamSegmentInstancePool = streamSegmentInstancePool;
    Serializer = serializer;
    _contentType = contentType;
  }

  public override ICoreOwnerToken<HttpContent> SerializeObjectAsHttpContent(object model)
  {
    if (model == null) throw new ArgumentNullException(nameof(model));
    // A non-null model of the wrong type throws CoreTypeNotSupportedException with its runtime
    // type and TModel, so a mismatched model is never serialized.
    if (model is not TModel casted) throw new CoreTypeNotSupportedException(model.GetType(), typeof(TModel));

    return SerializeAsHttpContent(casted);
  }

  public override ValueTask<ICoreOwnerToken<HttpContent>> SerializeObjectAsHttpContentAsync(
    object model,
    CancellationToken cancellationToken)
  {
    if (model == null) throw new ArgumentNullException(nameof(model));
    if (model is not TModel casted) throw new CoreTypeNotSupportedException(model.GetType(), typeof(TModel));

    return SerializeAsHttpContentAsync(casted, cancellationToken);
  }

  /// <summary>
  /// Typed entry point reached through the interface; it repeats the null check because TModel is
  /// only constrained to a class.
  /// </summary>
  ICoreOwnerToken<HttpContent> ICoreHttpContentSerializer<TModel>.SerializeAsHttpContent(TModel model)
  {
    if (model == null) throw new ArgumentNullException(nameof(model));

    return SerializeAsHttpContent(model);
  }

  ValueTask<ICoreOwnerToken<HttpContent>> ICoreHttpContentSerializer<TModel>.SerializeAsHttpContentAsync(
    TModel model,
    CancellationToken cancellationToken)
  {
    if (model == null) throw new ArgumentNullException(nameof(model));

    return SerializeAsHttpContentAsync(model, cancellationToken);
  }

  private ICoreOwnerToken<HttpContent> SerializeAsHttpContent(TModel model)
  {
    // On success the buffer's ownership passes to the returned token; the catch recycles it only
    // when serialization or content creation fails, so it is never recycled twice.
    var buffer = _helperStreamInstancePool.GetInstance();
    try
    {
      Serializer.Serialize(model, buffer);
      return CreateHttpContent(buffer);
    }
    catch
    {
      _helperStreamInstancePool.Recycle(buffer);
      throw;
    }
  }

  private async ValueTask<ICoreOwnerToken<HttpContent>> SerializeAsHttpContentAsync(TModel model,
    CancellationToken cancellationToken)
  {
    var buffer = _helperStreamInstancePool.GetInstance();
    try
    {
      await Serializer.SerializeAsync(model, buffer, cancellationToken).ConfigureAwait(false);
      return CreateHttpContent(buffer);
    }
    catch
    {
      _helperStreamInstancePool.Recycle(buffer);
      throw;
    }
  }

  private ICoreOwnerToken<HttpContent> CreateHttpContent(MemoryStream buffer)
  {
    // Rewinds the buffer, which serialization leaves at its end, so the wrapped stream yields the
    // serialized bytes from the start.
    buffer.Position = 0;
    var result = _streamSegmentInstancePool.GetInstance();
    try
    {
      result.Set(buffer, 0, -1);
      var content = new StreamContent(result.SegmentStream);
      try
      {
        content.Headers.ContentType = CreateContentTypeHeader();
        // The tuple of buffer and segment becomes the token key, so ReleaseHttpContentResources
        // receives exactly the pooled objects this call acquired.
        return _tokenFactory.RelayToken
          .WithKeyAndInstance((buffer, result), content)
          .Call(ReleaseHttpContentResources)
          .Create();
      }
      catch
      {
        // Each failure layer undoes only what it created: the content here, the segment in the
        // outer catch, and the buffer in the caller's catch.
        content.Dispose();
        throw;
      }
    }
    catch
    {
      _streamSegmentInstancePool.Recycle(result);
      throw;
    }
  }

  private void ReleaseHttpContentResources((MemoryStream buffer, ICoreStreamSegment stream) key,
    HttpContent instance)
  {
    // Disposal errors are swallowed so that both pooled objects are still recycled, segment first
    // and buffer last.
    var (buffer, stream) = key;

    // attempt to close httpContent
    try
    {
      instance.Dispose();
    }
    catch
    {
      // ignore errors...
    }

    // return stream segment in any case
    _streamSegmentInstancePool.Recycle(stream);

    // return buffer stream
    _helperStreamInstancePool.Recycle(buffer);
  }

  private MediaTypeHeaderValue? CreateContentTypeHeader()
    => _contentType.IsEmpty ? null : new MediaTypeHeaderValue(_contentType.ContentType) { CharSet = _contentType.Encoding };

  protected override ICoreSerializer GetSerializer()
  {
    return Serializer;
  }
}
