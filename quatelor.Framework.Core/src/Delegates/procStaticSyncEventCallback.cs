/*
 * Synchronous event handler without a target instance, taking only sender and arguments.
 */
namespace quatelor.Framework.Delegates;
internal delegate void procStaticSyncEventCallback<in TEventArgs>(object sender, TEventArgs e);
