namespace quatelor.Framework.MemberTemplates;

/// <summary>
/// Defines the signature of an object providing execution information for a database command that receives a <typeparamref name="TParameter"/> parameter object.
/// </summary>
[CLSCompliant(true)]
public interface IDataDbParameterizedCommand<in TParameter> : IDataDbParameterizedCommand where TParameter : class
{
}
