using System.CodeDom.Compiler;
using System.Collections.Generic;

// ReSharper disable ArrangeStaticMemberQualifier
namespace quatelor.Framework.MemberTemplates;

/// <summary>
/// Provides reflection functionality regarding supported <see cref="IDbConnection">database connection</see> types on implementing types.
/// </summary>
[GeneratedCode("quatelor.Framework.Data.Interfaces.Generator", "[generated]")]
[CLSCompliant(true)]
public interface IDataGetSupportedConnectionTypesMethods
{
	/// <summary>
	/// Gets a <see cref="IReadOnlyList{T}"/> of supported <see cref="IDbConnection"/> types.
	/// </summary>
	/// <returns>A <see cref="IReadOnlyList{T}"/> of supported <see cref="Type"/> connections.</returns>
	public IReadOnlyList<Type> GetSupportedConnectionTypes();
}
