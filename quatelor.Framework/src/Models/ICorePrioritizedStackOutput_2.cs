namespace quatelor.Framework.Models
{
	/// <summary>
	/// <para>
	/// Represents the basic functionality of an output of a prioritized stack (i.e. data structure) which exposes methods intended for consumption from the stack and reading of the stack state.
	/// </para>
	/// </summary>
	/// <typeparam name="TPriority">
	/// The type of priorities in the prioritized stack.
	/// </typeparam>
	/// <typeparam name="TItem">
	/// <para>
	/// The type of items in stacks per priority.
	/// </para>
	/// </typeparam>
	public interface ICorePrioritizedStackOutput<TPriority, TItem> : ICorePrioritizedStackOutput, MemberTemplates.ICorePop<TPriority, TItem>, MemberTemplates.ICorePeekOne<TPriority, TItem>, MemberTemplates.ICoreForEach<TPriority, TItem>
	{
		#region Properties

		/// <summary>
		/// The priority that the next pop or peek reads from.
		/// </summary>
		TPriority CurrentPriority
		{
			get;
		}

		#endregion
	} //ICorePrioritizedStackOutput<TPriority, TItem>
}
