namespace quatelor.Framework.MemberTemplates;

/// <summary>
/// Defines the signature of an object providing execution information for a command that receives any number of results from the database.
/// </summary>
[CLSCompliant(true)]
public interface IDataDbMultipleResultsCommand : IDataDbResponsiveCommand
{
}

/// <summary>
/// Defines the signature of an object providing execution information for a command that receives any number of <typeparamref name="TResult"/> results.
/// </summary>
[CLSCompliant(true)]
public interface IDataDbMultipleResultsCommand<out TResult> : IDataDbMultipleResultsCommand where TResult : class
{
}
