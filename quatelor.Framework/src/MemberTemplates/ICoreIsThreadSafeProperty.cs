/*
 * Exposes IsThreadSafe as a get-only boolean property.
 */
namespace quatelor.Framework.MemberTemplates {

    public interface ICoreIsThreadSafeProperty {
        bool IsThreadSafe { get; }
    }
}
