/*
 * Declares IsNotDisposedOrDisposing, a parameterless method that returns bool.
 */
namespace quatelor.Framework.MemberTemplates {

    public interface ICoreIsNotDisposedOrDisposingMethod {
        bool IsNotDisposedOrDisposing();
    }
}
