/*
 * Delegate for an initialization step that receives an ICoreIOCFactory and an ICorePushOne of
 * IDisposable.
 */
namespace quatelor.Framework.Delegates
{
    using quatelor.Framework.Components;
    using quatelor.Framework.MemberTemplates;

    public delegate void procBootstrapperInitialize(ICoreIOCFactory factory, ICorePushOne<System.IDisposable> lifetimeObjects);
}
