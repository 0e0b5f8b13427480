/*
 * Extends a task queue with a read-only count of parallel tasks and a settable maximum.
 */
namespace quatelor.Framework.Models
{
	public interface ICoreThrottledTaskQueue : ICoreTaskQueue
    {
        int CurrentNumberOfParallelTasks
        {
            get;
        }

        int MaxNumberOfParallelTasks
        {
            get;
            set;
        }
    }
}
