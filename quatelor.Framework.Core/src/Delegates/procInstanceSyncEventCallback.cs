/*
 * Synchronous event handler called on a given target instance with sender and arguments.
 */
namespace quatelor.Framework.Delegates;
internal delegate void procInstanceSyncEventCallback<in TTarget,in TEventArgs>(TTarget target,object sender, TEventArgs e) 
  where TTarget : class;
