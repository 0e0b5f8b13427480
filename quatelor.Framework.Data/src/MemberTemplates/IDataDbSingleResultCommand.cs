using System.CodeDom.Compiler;

namespace quatelor.Framework.MemberTemplates;

/// <summary>
/// Defines the signature of an object providing execution information for a command that receives at least one result from the database.
/// </summary>
/// <remarks>
/// Note that some database providers (like <strong>MySQL</strong>) will not support stored procedures that return single results by returning multiple results, thus setting
/// <see cref="EnforceResult"/> to <c>true</c> might prevent the query from executing.
///
/// Commands only act as contract and do not execute anything. Their sole purpose is to provide necessary execution information.
/// </remarks>
[GeneratedCode("quatelor.Framework.Data.Interfaces.Generator", "[generated]")]
[CLSCompliant(true)]
public interface IDataDbSingleResultCommand : IDataDbResponsiveCommand
{
	/// <summary>
	/// Gets a value indicating whether command must receive a result from the database.
	/// </summary>
	/// <remarks>
	/// Note that some database providers (like <strong>MySQL</strong>) will not support stored procedures that return single results by returning multiple results, thus setting this
	/// flag to <c>true</c> might prevent the query from executing.
	/// </remarks>
	/// <value>
	/// <see langword="true"/> to explicitly require a result from the database, otherwise <see langword="false"/>. Defaults to <see langword="false"/>.
	/// </value>
	public bool EnforceResult { get; }
}
