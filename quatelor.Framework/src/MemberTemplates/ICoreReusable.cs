/*
 * Recycle takes no arguments and returns a bool.
 */
namespace quatelor.Framework.MemberTemplates {

    public interface ICoreReusable {
        bool Recycle();
    }
}
