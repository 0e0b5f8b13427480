namespace quatelor.Framework.Components
{
    /// <summary>
    /// Operator factory of the system task scheduler.
    /// </summary>
    public interface ICoreSystemTaskSchedulerOperatorFactory : ICoreTaskSchedulerOperatorFactory
    {
    }
}
