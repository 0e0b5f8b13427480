/*
 * Contract for adding a whole sequence of items in one call; TItem is contravariant.
 */
using System.Collections.Generic;

namespace quatelor.Framework.MemberTemplates;

public interface ICoreAddRange<in TItem> {
    void AddRange(IEnumerable<TItem> items);
}
