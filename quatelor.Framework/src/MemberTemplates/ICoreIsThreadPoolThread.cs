/*
 * IsThreadPoolThread is a method rather than a property, so it is evaluated on each call.
 */
namespace quatelor.Framework.MemberTemplates {

    public interface ICoreIsThreadPoolThread {
        bool IsThreadPoolThread();
    }
}
