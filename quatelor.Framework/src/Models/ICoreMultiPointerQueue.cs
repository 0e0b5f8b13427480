using quatelor.Framework.Fluent;

namespace quatelor.Framework.Models
{
	/// <summary>
	/// <para>
	/// Represents the basic functionality of a queue (i.e. data structure) which supports multiple output pointers, in comparison to <see cref="quatelor.Framework.MemberTemplates.ICoreDequeue{TItem}"/> which exposes a one way interface for consumption from the queue.
	/// </para>
	/// </summary>
	public interface ICoreMultiPointerQueue : ICoreMultiPointerQueueInput
	{
		#region Properties

		/// <summary>
		/// Sets where in the queue new outputs begin reading.
		/// </summary>
		ICoreQueueSetEntryPointSetter EntryPoint
		{
			get;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Each output keeps its own read position, so consuming through one does not advance the
		/// others.
		/// </summary>
		ICoreMultiPointerQueueOutput CreateOutput();

		#endregion
	}

	/// <summary>
	/// <para>
	/// Represents the basic functionality of a queue (i.e. data structure) which supports multiple output pointers, in comparison to <see cref="quatelor.Framework.MemberTemplates.ICoreDequeue{TItem}"/> which exposes a one way interface for consumption from the queue.
	/// </para>
	/// </summary>
	/// <typeparam name="TItem">
	/// <para>
	/// The type of items in the queue.
	/// </para>
	/// </typeparam>
	public interface ICoreMultiPointerQueue<TItem> : ICoreMultiPointerQueue, ICoreMultiPointerQueueInput<TItem>
	{
		#region Properties

		new ICoreQueueSetEntryPointSetter<TItem> EntryPoint
		{
			get;
		}

		#endregion

		#region Methods

		/// <summary>
		/// The typed form of the output, hiding the untyped CreateOutput.
		/// </summary>
		new ICoreMultiPointerQueueOutput<TItem> CreateOutput();

		#endregion
	}
}
