using System.CodeDom.Compiler;
using System.Data;

namespace quatelor.Framework.Models;

/// <summary>
/// Provides reflection information about an entity member and allows its invocation in result sets of classes based on <see cref="IDataDbOperatorAttribute"/>.
/// </summary>
/// <remarks>
/// Apart from information provided by <see cref="IDataMemberAccessor"/>, this type also holds information about the command builder used to
/// provide parameters and access structure of <see cref="DataTable"/> instances.
/// </remarks>
[GeneratedCode("quatelor.Framework.Data.Interfaces.Generator", "[generated]")]
[CLSCompliant(true)]
public interface IDataDbCommandResultAccessor : IDataMemberAccessor
{
	/// <summary>
	/// Sets the value of an entity member within a result set using a <see cref="IDataReader"/> read operation with known result ordinal.
	/// </summary>
	/// <param name="reader">The <see cref="IDataReader">reader</see> instance containing the row and column contents.</param>
	/// <param name="ordinal">The column ordinal to read the member value from.</param>
	/// <param name="instance">The object instance of an entity to set the value of the member into.</param>
	public void ReadObject(IDataReader reader
						 , int ordinal
						 , object? instance
						  );
}

/// <summary>
/// Provides reflection information about an entity member and allows its invocation in result sets of classes based on <see cref="IDataDbOperatorAttribute"/>.
/// </summary>
/// <remarks>
/// Apart from information provided by <see cref="IDataMemberAccessor"/>, this type also holds information about the command builder used to
/// provide parameters and access structure of <see cref="DataTable"/> instances.
/// </remarks>
/// <typeparam name="TInstance">The <see cref="Type"/> of the instance the access member belongs to. Is <seealso langword="class"/> to allow <see langword="null"/> values only.</typeparam>
[GeneratedCode("quatelor.Framework.Data.Interfaces.Generator", "[generated]")]
[CLSCompliant(true)]
public interface IDataDbCommandResultAccessor<in TInstance> : IDataDbCommandResultAccessor where TInstance : class
{
	/// <summary>
	/// Sets the value of an entity member within a result set using a <see cref="IDataReader"/> read operation with known result ordinal.
	/// </summary>
	/// <param name="reader">The <see cref="IDataReader">reader</see> instance containing the row and column contents.</param>
	/// <param name="ordinal">The column ordinal to read the member value from.</param>
	/// <param name="instance">The object instance of an entity to set the value of the member into.</param>
	public void Read(IDataReader reader
				   , int ordinal
				   , TInstance? instance
					);
}
