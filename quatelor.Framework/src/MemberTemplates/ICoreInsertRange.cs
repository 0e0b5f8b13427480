/*
 * Declares inserting a sequence of TItem values at a given index.
 */
using System.Collections.Generic;

namespace quatelor.Framework.MemberTemplates {

    public interface ICoreInsertRange<in TItem> {
        void InsertRange(int index, IEnumerable<TItem> items);
    }
}
