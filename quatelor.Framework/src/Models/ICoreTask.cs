namespace quatelor.Framework.Models
{
  /// <summary>
  /// A unit of work that queues, dispatchers and thread pools run once.
  /// </summary>
  public interface ICoreTask
  {
    void Run();
  }
}
