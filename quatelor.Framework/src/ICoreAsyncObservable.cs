namespace quatelor.Framework
{
  /// <summary>
  /// Untyped view shared by async observables of any value type.
  /// </summary>
  public interface ICoreAsyncObservable
  {
  }
}
