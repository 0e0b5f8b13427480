/*
 * Exposes a read-only IsEmpty flag through a single getter.
 */
namespace quatelor.Framework.MemberTemplates {

    public interface ICoreIsEmpty {
        bool IsEmpty { get; }
    }
}
