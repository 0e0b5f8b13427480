using quatelor.Framework.Components;

namespace quatelor.Framework.MemberTemplates
{
    /// <summary>
    /// Provides the base executor.
    /// </summary>
    [System.CLSCompliant(true)]
    public interface IDataDbBaseExecutorProperty
    {
        IDataDbBaseExecutor BaseExecutor { get; }
    }
}
