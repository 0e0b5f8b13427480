namespace quatelor.Framework.Models
{
  using quatelor.Framework.Enums;

  /// <summary>
  /// Dispatcher of a UI thread, with the UI dispatcher priorities.
  /// </summary>
  public interface ICoreUIDispatcher : ICoreDispatcher<eCoreDispatcherPriority>
  {
  }
}
