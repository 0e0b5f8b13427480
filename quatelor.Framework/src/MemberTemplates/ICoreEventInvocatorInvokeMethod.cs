/*
 * Declares four invoke contracts that differ only in how the target and the event arguments are
 * typed: both as object, event arguments typed, target typed, or both typed. Each has a
 * synchronous Invoke and a cancellable InvokeAsync returning a ValueTask. All of them pass a
 * sender and an integer count alongside.
 */
using System.Threading;
using System.Threading.Tasks;

namespace quatelor.Framework.MemberTemplates;

public interface ICoreEventInvocatorEventSpecificInvokeMethod<in TEventArgs> {
   void Invoke( object target, object sender, TEventArgs e, int count );

   ValueTask InvokeAsync( object target, object sender, TEventArgs e, int count, CancellationToken cancellationToken );
}

public interface ICoreEventInvocatorInvokeMethod {
   void Invoke( object target, object sender, object e, int count );

   ValueTask InvokeAsync( object target, object sender, object e, int count, CancellationToken cancellationToken );
}

/// <summary>
/// Both type parameters are contravariant, so one invoker for a base target and base event
/// arguments can stand in for derived ones.
/// </summary>
public interface ICoreEventInvocatorInvokeMethod<in TTarget, in TEventArgs> {
   void Invoke( TTarget target, object sender, TEventArgs e, int count );

   ValueTask InvokeAsync( TTarget target, object sender, TEventArgs e, int count, CancellationToken cancellationToken );
}

public interface ICoreEventInvocatorTargetSpecificInvokeMethod<in TTarget> {
   void Invoke( TTarget target, object sender, object e, int count );

   ValueTask InvokeAsync( TTarget target, object sender, object e, int count, CancellationToken cancellationToken );
}
