namespace quatelor.Framework.Models
{
    /// <summary>
    /// Task scheduler that runs its tasks on the system thread pool.
    /// </summary>
    public interface ICoreSystemTaskScheduler : ICoreTaskScheduler
    {
    }
}
