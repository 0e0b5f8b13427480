using System.Collections.Generic;

namespace quatelor.Framework.Models;

/// <summary>
/// Compares items by a list of comparers: the first that finds a difference decides, so a later
/// level only breaks ties of the earlier ones.
/// </summary>
internal sealed class CoreCollectionComparerChain<TItem>(Comparer<TItem>[] levels) : Comparer<TItem>
{
    private readonly Comparer<TItem>[] _levels = levels;

    public override int Compare(TItem? x, TItem? y)
    {
        foreach (Comparer<TItem> level in _levels)
        {
            int result = level.Compare(x!, y!);
            if (result != 0)
                return result;
        }
        return 0;
    }
}
