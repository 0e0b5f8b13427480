using quatelor.Framework.Models;

namespace quatelor.Framework.MemberTemplates;

/// <summary>
/// Defines the signature of an object providing execution information for a database command that returns no result.
/// </summary>
[CLSCompliant(true)]
public interface IDataDbNoResultCommand : IDataDbCommand
{
}
