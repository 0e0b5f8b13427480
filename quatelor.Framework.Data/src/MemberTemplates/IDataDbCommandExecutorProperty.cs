using quatelor.Framework.Components;

namespace quatelor.Framework.MemberTemplates
{
    /// <summary>
    /// Provides the command executor.
    /// </summary>
    [System.CLSCompliant(true)]
    public interface IDataDbCommandExecutorProperty
    {
        IDataDbCommandExecutor CommandExecutor { get; }
    }
}
