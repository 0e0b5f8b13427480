namespace quatelor.Framework.Models
{
	/// <summary>
	/// The input of a queue that several outputs read from.
	/// </summary>
	public interface ICoreMultiPointerQueueInput : ICoreQueueInput
	{
	}

	/// <summary>
	/// Typed variant of the input of a queue that several outputs read from.
	/// </summary>
	public interface ICoreMultiPointerQueueInput<in TItem> : ICoreMultiPointerQueueInput, ICoreQueueInput<TItem>
	{
	}
}
