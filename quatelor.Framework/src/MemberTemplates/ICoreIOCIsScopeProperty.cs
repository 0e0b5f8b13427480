/*
 * Exposes a read-only IsScope flag through a single getter.
 */
namespace quatelor.Framework.MemberTemplates {

    public interface ICoreIOCIsScopeProperty {
        bool IsScope { get; }
    }
}
