namespace quatelor.Framework.MemberTemplates;

/// <summary>
/// Defines the signature of an object providing execution information for a command that receives one <typeparamref name="TResult"/> result.
/// </summary>
[CLSCompliant(true)]
public interface IDataDbSingleResultCommand<out TResult> : IDataDbSingleResultCommand where TResult : class
{
}
