using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework.Models
{
	/// <summary>
	/// <para>
	/// Represents an event invocator whose event data type is known.
	/// </para>
	/// </summary>
	public interface ICoreEventInvocatorEventSpecific<in TEventArgs> : ICoreEventInvocator, ICoreEventInvocatorInvokeMethodPropertyEventSpecific<TEventArgs>, ICoreEventInvocatorEventSpecificInvokeMethod<TEventArgs>
	{
	}

	/// <summary>
	/// <para>
	/// Represents an event invocator whose target type is known.
	/// </para>
	/// </summary>
	public interface ICoreEventInvocatorTargetSpecific<in TTarget> : ICoreEventInvocator, ICoreEventInvocatorInvokeMethodPropertyTargetSpecific<TTarget>, ICoreEventInvocatorTargetSpecificInvokeMethod<TTarget>
	{
	}

	/// <summary>
	/// <para>
	/// Represents an event invocator whose target type and event data type are both known.
	/// </para>
	/// </summary>
	public interface ICoreEventInvocator<in TTarget, in TEventArgs> : ICoreEventInvocatorEventSpecific<TEventArgs>, ICoreEventInvocatorTargetSpecific<TTarget>, ICoreEventInvocatorInvokeMethodProperty<TTarget, TEventArgs>, ICoreEventInvocatorInvokeMethod<TTarget, TEventArgs>
	{
	}
}
