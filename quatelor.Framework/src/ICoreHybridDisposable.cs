namespace quatelor.Framework
{
  /// <summary>
  /// Disposable both ways; the sync and async forms share one dispose state.
  /// </summary>
  public interface ICoreHybridDisposable : ICoreDisposable, ICoreAsyncDisposable
  {
  }
}
