using quatelor.Framework.Models;

namespace quatelor.Framework.MemberTemplates;

/// <summary>
/// Defines the signature of an object providing execution information for a database command that receives no parameter object.
/// </summary>
[CLSCompliant(true)]
public interface IDataDbParameterlessCommand : IDataDbCommand
{
}
