using quatelor.Framework.Components;

namespace quatelor.Framework.MemberTemplates
{
    /// <summary>
    /// Provides the batch executor.
    /// </summary>
    [System.CLSCompliant(true)]
    public interface IDataDbBatchExecutorProperty
    {
        IDataDbBatchExecutor BatchExecutor { get; }
    }
}
