/*
 * Pairs each invoke contract with a Method property. The base interface returns the untyped
 * invoker, and each generic interface hides Method with new to return a more typed one. The
 * two-parameter interface inherits both single-parameter interfaces, so its own Method has to hide
 * both inherited Method properties at once. Without that, an access to Method through it would be
 * ambiguous.
 */
namespace quatelor.Framework.MemberTemplates;

public interface ICoreEventInvocatorInvokeMethodProperty {
    ICoreEventInvocatorInvokeMethod Method { get; }
}

public interface ICoreEventInvocatorInvokeMethodPropertyEventSpecific<in TEventArgs> : ICoreEventInvocatorInvokeMethodProperty {
    new ICoreEventInvocatorEventSpecificInvokeMethod<TEventArgs> Method { get; }
}

public interface ICoreEventInvocatorInvokeMethodPropertyTargetSpecific<in TTarget> : ICoreEventInvocatorInvokeMethodProperty {
    new ICoreEventInvocatorTargetSpecificInvokeMethod<TTarget> Method { get; }
}

public interface ICoreEventInvocatorInvokeMethodProperty<in TTarget, in TEventArgs> 
                 : ICoreEventInvocatorInvokeMethodPropertyTargetSpecific<TTarget>
                 , ICoreEventInvocatorInvokeMethodPropertyEventSpecific<TEventArgs>
{
    new ICoreEventInvocatorInvokeMethod<TTarget, TEventArgs> Method { get; }
}
