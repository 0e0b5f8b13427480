/*
 * Removes a sequence of items and returns an int.
 */
using System.Collections.Generic;

namespace quatelor.Framework.MemberTemplates {

    public interface ICoreRemoveRange<in TItem> {
        int RemoveRange(IEnumerable<TItem> items);
    }
}
