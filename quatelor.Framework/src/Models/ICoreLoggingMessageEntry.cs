namespace quatelor.Framework.Models
{
	/// <summary>
	/// <para>
	/// Represents a logging entry that carries a message text.
	/// </para>
	/// </summary>
	public interface ICoreLoggingMessageEntry : ICoreLoggingEntry
	{
		string Message
		{
			get;
		}
	}
}
