/*
 * Exposes IsFrozen as a get-only boolean property.
 */
namespace quatelor.Framework.MemberTemplates {

    public interface ICoreIsFrozen {
        bool IsFrozen { get; }
    }
}
