namespace quatelor.Framework.Models;

/// <summary>
/// The accessors of the mapped members of one data model, in mapping order.
/// </summary>
/// <typeparam name="TAccessor">The type of the accessors.</typeparam>
[CLSCompliant(true)]
public interface IDataMemberAccessorList<out TAccessor> : IReadOnlyList<TAccessor>
	where TAccessor : IDataMemberAccessor
{
}
