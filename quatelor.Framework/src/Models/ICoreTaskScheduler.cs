namespace quatelor.Framework.Models
{
    using quatelor.Framework.Enums;

    /// <summary>
    /// The framework's task scheduler, keyed by the five-level priority; its operator can be
    /// switched while it runs.
    /// </summary>
    public interface ICoreTaskScheduler : ICoreTaskSchedulerBase<eCorePriority5>
    {
        eCoreTaskSchedulerOperatorMode OperatorMode { get; set; }
        bool IsRunning { get; }
    }
}
