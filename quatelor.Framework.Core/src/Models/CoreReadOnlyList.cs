/*
 * Read-only wrapper over any IReadOnlyList that forwards Count and reads, adding its own bounds
 * check so that bad indexes raise the framework's exceptions. It passes no comparer, so searches
 * use the default comparer for TItem.
 */
using quatelor.Framework.Exceptions;
using System;
using System.Collections.Generic;

namespace quatelor.Framework.Models;

public sealed class CoreReadOnlyList<TItem> : CoreReadOnlyListBase<TItem>
{
    private readonly IReadOnlyList<TItem> _baseList;


    public override int Count => _baseList.Count;

    public override TItem this[int index]
    {
        get
        {
            if(index < 0)
                throw new CoreArgumentValueTooLowException(nameof(index), index, 0);

            int count = _baseList.Count;
            if(index >= count)
            {
                // An empty list has no valid highest index (count - 1 would be -1), so a distinct
                // exception is raised.
                if(count == 0)
                    throw new CoreCollectionTooSmallException();
                throw new CoreArgumentValueTooHighException(nameof(index), index, count - 1);
            }

            return _baseList[index];
        }
    }


    public CoreReadOnlyList(IReadOnlyList<TItem> baseList)
        : base(null)
    {
        if(baseList == null)
            throw new ArgumentNullException(nameof(baseList));

        _baseList = baseList;
    }
}
