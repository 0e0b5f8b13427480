using System.CodeDom.Compiler;
using System.Data;

namespace quatelor.Framework.Models;

/// <summary>
/// Provides reflection information about an entity member and allows its invocation within parameter command building of classes based on <see cref="IDataDbOperatorAttribute"/>.
/// </summary>
/// <remarks>
/// Apart from information provided by <see cref="IDataMemberAccessor"/>, this type also holds information about the command builder used to
/// provide parameters and access structure of <see cref="DataTable"/> instances.
/// </remarks>
[GeneratedCode("quatelor.Framework.Data.Interfaces.Generator", "[generated]")]
[CLSCompliant(true)]
public interface IDataDbCommandParameterAccessor : IDataMemberAccessor
{
	/// <summary>
	/// Gets the database parameter name of the member value.
	/// </summary>
	/// <remarks>
	/// This database parameter name will be referenced within the <see cref="IDataDbQuery{TResult}">database query command</see> by the binding and must match the query command on member reference exactly.
	/// </remarks>
	/// <value>
	/// A <see langword="string"/> value containing the database parameter name. For example <c>@customTestBinding</c> is returned as <c>customTestBinding</c>.
	/// </value>
	public string ParameterName { get; }

	/// <summary>
	/// Generates a new <see cref="IDataParameter"/> instance and add it to the provided <paramref name="command"/>.
	/// </summary>
	/// <param name="command">The <see cref="IDbCommand">database command</see> the data parameter should be added to.</param>
	/// <param name="instance">The object instance to source the value of the key member from.</param>
	public void AddParameterObject(IDbCommand command
								 , object? instance
								  );
}

/// <summary>
/// Provides reflection information about an entity member and allows its invocation within result set building of classes based on <see cref="IDataDbOperatorAttribute"/>.
/// </summary>
/// <remarks>
/// <inheritdoc cref="IDataDbCommandParameterAccessor" path="/remarks"/>
/// </remarks>
/// <typeparam name="TInstance">The <see cref="Type"/> of the instance the access member belongs to. Is <seealso langword="class"/> to allow <see langword="null"/> values only.</typeparam>
[GeneratedCode("quatelor.Framework.Data.Interfaces.Generator", "[generated]")]
[CLSCompliant(true)]
public interface IDataDbCommandParameterAccessor<in TInstance> : IDataDbCommandParameterAccessor where TInstance : class
{
	/// <summary>
	/// Generates a new <see cref="IDataParameter"/> instance and add it to the provided <paramref name="command"/>.
	/// </summary>
	/// <param name="command">The <see cref="IDbCommand">database command</see> the data parameter should be added to.</param>
	/// <param name="instance">The object instance to source the value of the key member from.</param>
	public void AddParameter(IDbCommand command
						   , TInstance? instance
							);
}
