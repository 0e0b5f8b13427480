/*
 * Typed clone contract; covariance lets the result of Clone be seen as a base type of TItem.
 */
namespace quatelor.Framework.MemberTemplates;

public interface ICoreCloneable<out TItem> {
    TItem Clone();
}
