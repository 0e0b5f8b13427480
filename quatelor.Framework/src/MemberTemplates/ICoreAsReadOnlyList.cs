/*
 * Exposes the items as an IReadOnlyList; TItem is covariant, so the result can be viewed through a
 * base type.
 */
using System.Collections.Generic;

namespace quatelor.Framework.MemberTemplates;

public interface ICoreAsReadOnlyList<out TItem> {
    IReadOnlyList<TItem> AsReadOnly();
}
