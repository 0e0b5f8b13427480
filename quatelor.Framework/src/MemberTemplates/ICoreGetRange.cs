/*
 * Returns the range given by a start index and a count as an ICoreArrayList<TItem>.
 */
using quatelor.Framework.Models;

namespace quatelor.Framework.MemberTemplates;

public interface ICoreGetRange<TItem> {
    ICoreArrayList<TItem> GetRange( int index, int count );
}
