namespace quatelor.Framework.Models
{
	/// <summary>
	/// <para>
	/// Represents the basic functionality of an output of a prioritized queue (i.e. data structure) which exposes methods intended for consumption from the queue and reading of the queue state.
	/// </para>
	/// </summary>
	/// <typeparam name="TPriority">
	/// The type of priorities in the prioritized queue.
	/// </typeparam>
	/// <typeparam name="TItem">
	/// <para>
	/// The type of items in queues per priority.
	/// </para>
	/// </typeparam>
	public interface ICorePrioritizedQueueOutput<TPriority, TItem> : ICorePrioritizedQueueOutput, MemberTemplates.ICoreDequeue<TPriority, TItem>, MemberTemplates.ICorePeekOne<TPriority, TItem>, MemberTemplates.ICoreForEach<TPriority, TItem>
	{
		#region Properties

		/// <summary>
		/// The priority that the next dequeue or peek reads from.
		/// </summary>
		TPriority CurrentPriority
		{
			get;
		}

		#endregion
	} //ICorePrioritizedQueueOutput<TPriority, TItem>
}
