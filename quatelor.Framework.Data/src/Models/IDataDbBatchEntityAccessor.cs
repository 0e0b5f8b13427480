using System.CodeDom.Compiler;
using System.Data;
using quatelor.Framework.ValueConverters;

namespace quatelor.Framework.Models;

/// <summary>
/// Provides reflection information about an entity member and allows its invocation in result sets of classes based on <see cref="IDataDbEntityAttribute"/>.
/// </summary>
/// <remarks>
/// Apart from information provided by <see cref="IDataMemberAccessor"/>, this type also holds information about the command builder used to
/// provide parameters and access structure of <see cref="DataTable"/> instances.
/// </remarks>
[GeneratedCode("quatelor.Framework.Data.Interfaces.Generator", "[generated]")]
[CLSCompliant(true)]
public interface IDataDbBatchEntityAccessor : IDataMemberAccessor
{
	/// <summary>
	/// Gets the database column name of the member value.
	/// </summary>
	/// <value>
	/// A <see langword="string"/> value containing the database column name.
	/// </value>
	public string ColumnName { get; }

	/// <summary>
	/// Gets the database parameter name of the member value.
	/// </summary>
	/// <value>
	/// A <see langword="string"/> value containing the database parameter name.
	/// </value>
	public string ParameterName { get; }

	/// <summary>
	/// Gets the value converter used to convert the member value.
	/// </summary>
	/// <value>
	/// A <see cref="IDataMemberValueConverter"/> instance, or <see langword="null"/> when no converter is used.
	/// </value>
	public IDataMemberValueConverter? ValueConverter { get; }

	/// <summary>
	/// Generates a new <see cref="IDataParameter"/> instance and add it to the provided <paramref name="command"/>.
	/// </summary>
	/// <param name="command">The <see cref="IDbCommand">database command</see> the data parameter should be added to.</param>
	/// <param name="instance">The object instance of an entity to source the value of the key member from.</param>
	/// <returns>The created <see cref="IDataParameter"/> add to the given <paramref name="command"/>, never <see langword="null"/>.</returns>
	public IDataParameter AddParameterObject(IDbCommand command, object? instance);

	/// <summary>
	/// Sets or resets a <see cref="IDataParameter"/> instances value with a member of the given <paramref name="instance"/>.
	/// </summary>
	/// <param name="parameter">The data parameter the database entity value should be set into.</param>
	/// <param name="instance">The object instance of an entity to source the value of the key member from.</param>
	public void SetParameterObject(IDataParameter parameter, object? instance);

	/// <summary>
	/// Generates a new <see cref="DataColumn"/> instance.
	/// </summary>
	/// <returns>The created <see cref="DataColumn"/>, never <see langword="null"/>.</returns>
	public DataColumn CreateColumn();

	/// <summary>
	/// Sets the column value of a <see cref="DataRow"/> with a member of the given <paramref name="instance"/>.
	/// </summary>
	/// <param name="row">The result set row the database entity member value should be written to.</param>
	/// <param name="columnIndex">The column index inside the <see cref="DataRow"/> the database entity member value should be written to.</param>
	/// <param name="instance">The object instance of an entity to source the value of the key member from.</param>
	public void SetColumnValueObject(DataRow row, int columnIndex, object? instance);
}

/// <summary>
/// <inheritdoc cref="IDataDbBatchEntityAccessor" path="/remarks"/>
/// </summary>
/// <typeparam name="TInstance">The type of the entity class the member access belongs to.</typeparam>
[GeneratedCode("quatelor.Framework.Data.Interfaces.Generator", "[generated]")]
[CLSCompliant(true)]
public interface IDataDbBatchEntityAccessor<in TInstance> : IDataDbBatchEntityAccessor where TInstance : class
{
	/// <summary>
	/// <inheritdoc cref="IDataDbBatchEntityAccessor.AddParameterObject" path="/summary"/>
	/// </summary>
	/// <param name="command"><inheritdoc cref="IDataDbBatchEntityAccessor.AddParameterObject" path="/param[@name='command']"/></param>
	/// <param name="instance">The object instance of an entity to source the value of the key member from.</param>
	/// <returns><inheritdoc cref="IDataDbBatchEntityAccessor.AddParameterObject" path="/returns"/></returns>
	public IDataParameter AddParameter(IDbCommand command, TInstance? instance);

	/// <summary>
	/// <inheritdoc cref="IDataDbBatchEntityAccessor.SetParameterObject" path="/summary"/>
	/// </summary>
	/// <param name="parameter"><inheritdoc cref="IDataDbBatchEntityAccessor.SetParameterObject" path="/param[@name='parameter']"/></param>
	/// <param name="instance">The object instance of an entity to source the value of the key member from.</param>
	public void SetParameter(IDataParameter parameter, TInstance? instance);

	/// <summary>
	/// <inheritdoc cref="IDataDbBatchEntityAccessor.SetColumnValueObject" path="/summary"/>
	/// </summary>
	/// <param name="row"><inheritdoc cref="IDataDbBatchEntityAccessor.SetColumnValueObject" path="/param[@name='row']"/></param>
	/// <param name="columnIndex"><inheritdoc cref="IDataDbBatchEntityAccessor.SetColumnValueObject" path="/param[@name='columnIndex']"/></param>
	/// <param name="instance">The object instance of an entity to source the value of the key member from.</param>
	public void SetColumnValue(DataRow row, int columnIndex, TInstance? instance);
}
