/*
 * Exposes a read-only IsReadOnly flag through a single getter.
 */
namespace quatelor.Framework.MemberTemplates {

    public interface ICoreIsReadOnly {
        bool IsReadOnly { get; }
    }
}
