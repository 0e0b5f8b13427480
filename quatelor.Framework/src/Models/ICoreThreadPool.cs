namespace quatelor.Framework.Models
{
  /// <summary>
  /// A task queue whose work runs on pool threads.
  /// </summary>
  public interface ICoreThreadPool : ICoreTaskQueue
  {
  }
}
