/*
 * Splits disposal status across three interfaces: a combined IsDisposedOrDisposing method and
 * separate IsDisposed and IsDisposing properties.
 */
namespace quatelor.Framework.MemberTemplates {

    public interface ICoreIsDisposedOrDisposingMethod {
        bool IsDisposedOrDisposing();
    }

    public interface ICoreIsDisposedProperty {
        bool IsDisposed { get; }
    }

    public interface ICoreIsDisposingProperty {
        bool IsDisposing { get; }
    }
}
