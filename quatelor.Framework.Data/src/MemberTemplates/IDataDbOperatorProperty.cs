using quatelor.Framework.Components;

namespace quatelor.Framework.MemberTemplates
{
    /// <summary>
    /// Provides the database operator.
    /// </summary>
    [System.CLSCompliant(true)]
    public interface IDataDbOperatorProperty
    {
        IDataDbOperator DbOperator { get; }
    }
}
