/*
 * Single-method contract for adding one item; because TItem is contravariant, an ICoreAdd<object>
 * also serves as ICoreAdd<string>.
 */
namespace quatelor.Framework.MemberTemplates;

public interface ICoreAdd<in TItem> {
    void Add(TItem item);
}
