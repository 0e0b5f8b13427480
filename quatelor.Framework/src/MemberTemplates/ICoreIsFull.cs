/*
 * Exposes IsFull as a get-only boolean property.
 */
namespace quatelor.Framework.MemberTemplates {

    public interface ICoreIsFull {
        bool IsFull { get; }
    }
}
