/*
 * Exposes a mode that is read through Mode and changed through TrySetMode, a running flag, and a
 * Signal call.
 */
namespace quatelor.Framework.Models
{
    using quatelor.Framework.Enums;

	public interface ICoreTaskSchedulerOperator
    {
        eCoreTaskSchedulerOperatorMode Mode
        {
            get;
        }

        bool IsRunning
        {
            get;
        }

        bool TrySetMode(eCoreTaskSchedulerOperatorMode mode);

        void Signal();
    }
}
