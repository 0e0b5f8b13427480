namespace quatelor.Framework.Models
{
  using quatelor.Framework.MemberTemplates;

  /// <summary>
  /// Dispatcher that runs its queued work in priority order on one thread.
  /// </summary>
  public interface ICoreThreadDispatcher<TPriority> : ICoreDispatcher<TPriority>, ICoreIncrementGeneration<long>
  {
  }
}
