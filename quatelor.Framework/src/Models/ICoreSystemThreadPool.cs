namespace quatelor.Framework.Models
{
  using quatelor.Framework.MemberTemplates;

  /// <summary>
  /// Thread pool that runs its work on the threads of the system pool.
  /// </summary>
  public interface ICoreSystemThreadPool : ICoreThreadPool, ICoreThreadPoolParameter
  {
  }
}
