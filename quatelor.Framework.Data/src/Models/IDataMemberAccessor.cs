namespace quatelor.Framework.Models;

/// <summary>
/// The base of every accessor that reads or writes one mapped member of a data model.
/// </summary>
[CLSCompliant(true)]
public interface IDataMemberAccessor
{
}
