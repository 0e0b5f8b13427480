/*
 * Offers one attempt to run a next task and reports an optional sleep time.
 */
namespace quatelor.Framework.Models
{
	public interface ICoreTaskSchedulerOperatorAdapter
    {
        bool TryRunNextTask(ICoreOwnerToken pauseOperatorToken, out CoreTimeStamp? sleepTime);
    }
}
