using System.CodeDom.Compiler;

namespace quatelor.Framework.Models;

/// <summary>
/// Provides reflection information about an entity member and allows its invocation in result sets of classes based on <see cref="IDataDbEntityAttribute"/>.
/// </summary>
/// <remarks>
/// Apart from information provided by <see cref="IDataDbBatchEntityAccessor"/>, this type also provides information on whether the database
/// entity member value is considered a key, data or auditing member value.
/// </remarks>
[GeneratedCode("quatelor.Framework.Data.Interfaces.Generator", "[generated]")]
[CLSCompliant(true)]
public interface IDataDbBatchUpdateEntityAccessor : IDataDbBatchEntityAccessor
{
	/// <summary>
	/// Gets a value indicating whether the database entity member value is marked as <strong>a key member</strong>, to be included in updates.
	/// </summary>
	/// <value>
	/// <see langword="true"/> when the database entity member value is marked as <strong>a key member</strong>, otherwise is <see langword="false"/>.
	/// </value>
	public bool IsUpdateKey { get; }

	/// <summary>
	/// Gets a value indicating whether the database entity member value is marked as a <strong>data member</strong>, to be included in updates.
	/// </summary>
	/// <value>
	/// <see langword="true"/> when the database entity member value is marked as a <strong>data member</strong>, otherwise is <see langword="false"/>.
	/// </value>
	public bool IsUpdateData { get; }
}

/// <summary>
/// Accesses one member of <typeparamref name="TInstance"/> that a batch update uses as key or data.
/// </summary>
[CLSCompliant(true)]
public interface IDataDbBatchUpdateEntityAccessor<in TInstance> : IDataDbBatchUpdateEntityAccessor, IDataDbBatchEntityAccessor<TInstance> where TInstance : class
{
}
