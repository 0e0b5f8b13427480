namespace quatelor.Framework.Models
{
  using quatelor.Framework.Enums;

  /// <summary>
  /// Thread dispatcher with the five-level priority.
  /// </summary>
  public interface ICoreThreadDispatcher : ICoreThreadDispatcher<eCorePriority5>
  {
  }
}
