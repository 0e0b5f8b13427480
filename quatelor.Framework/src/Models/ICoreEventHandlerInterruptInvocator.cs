namespace quatelor.Framework.Models
{
	/// <summary>
	/// <para>
	/// Represents the basic functionality of an observer which intercepts each event invocation and which is responsible for performing the actual event invocation.
	/// </para>
	/// </summary>
	public interface ICoreEventHandlerInterruptInvocator<TTarget, TEventArgs>
	{
		#region Methods

		/// <summary>
		/// Called for each invocation in place of a direct call; the invocator passed in performs
		/// the actual call. count is passed through as given by the caller, and the bool return is
		/// the implementation's own result.
		/// </summary>
		bool InvokeInterrupt(ICoreEventInvocator<TTarget, TEventArgs> eventInvocator, TTarget target, object sender, TEventArgs e, int count);

		#endregion
	}

	/// <summary>
	/// <para>
	/// Represents the basic functionality of an observer which intercepts each event invocation and which is responsible for performing the actual event invocation.
	/// </para>
	/// </summary>
	public interface ICoreEventHandlerInterruptInvocatorEventSpecific<TEventArgs>
	{
		#region Methods

		/// <summary>
		/// Same contract as above, with the target untyped and only the event-args type fixed.
		/// </summary>
		bool InvokeInterrupt(ICoreEventInvocatorEventSpecific<TEventArgs> eventInvocator, object target, object sender, TEventArgs e, int count);

		#endregion
	}

	/// <summary>
	/// <para>
	/// Represents the basic functionality of an observer which intercepts each event invocation and which is responsible for performing the actual event invocation.
	/// </para>
	/// </summary>
	public interface ICoreEventHandlerInterruptInvocatorTargetSpecific<TTarget>
	{
		#region Methods

		/// <summary>
		/// Same contract as above, with the target typed and the event data untyped.
		/// </summary>
		bool InvokeInterrupt(ICoreEventInvocatorTargetSpecific<TTarget> eventInvocator, TTarget target, object sender, object e, int count);

		#endregion
	}

	/// <summary>
	/// <para>
	/// Represents the basic functionality of an observer which intercepts each event invocation and which is responsible for performing the actual event invocation.
	/// </para>
	/// </summary>
	public interface ICoreEventHandlerInterruptInvocator
	{
		#region Methods

		/// <summary>
		/// Fully untyped form; target, sender and event data are all object.
		/// </summary>
		bool InvokeInterrupt(ICoreEventInvocator eventInvocator, object target, object sender, object e, int count);

		#endregion
	}
}
