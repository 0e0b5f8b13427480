/*
 * Presents a window of another IList, starting at a fixed offset and either bounded by a size or
 * open to the end of that list. Count is computed from the base list on every call, so the window
 * follows changes made to the base list directly. Every read, write, insert and removal adds the
 * start offset and acts on the base list, which shifts any base items that follow. All members
 * inherited from CoreListBase work through these translated members.
 */
using quatelor.Framework.Exceptions;
using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework.Models;

public sealed class CoreListSegment<TItem> :
    CoreListBase<TItem>,
    ICoreListSegment<TItem>
{
    private readonly IList<TItem> _baseList;
    private readonly int _startIndex;
    /// <summary>
    /// A value of -1, set only by the constructor without a size, means the window has no upper
    /// bound.
    /// </summary>
    private readonly int _size;


    /// <summary>
    /// True only for a bounded window once the base list reaches its end. With start 3 and size 4,
    /// that is when the base list holds 7 or more items.
    /// </summary>
    public bool IsFull =>
        _size != -1 &&
        _baseList.Count >= _startIndex + _size;


    public override int Count
    {
        get
        {
            // Open window: base count 2 with start 3 gives 0, not a negative value.
            if (_size == -1)
                return Math.Max(0, _baseList.Count - _startIndex);

            // With start 3 and size 4, base count 10 gives 4 and base count 5 gives 2.
            return Math.Min(Math.Max(0, _baseList.Count - _startIndex), _size);
        }
    }


    public override TItem this[int index]
    {
        // An empty window throws the collection-too-small exception, and an index past a non-empty
        // window throws with the largest valid index.
        get
            => index < 0
            ? throw new CoreArgumentValueTooLowException(nameof(index), index, 0)
            : index >= Count
            ? Count == 0
            ? throw new CoreCollectionTooSmallException()
            : throw new CoreArgumentValueTooHighException(nameof(index), index, Count - 1)
            : (_baseList[_startIndex + index]);
        set
        {
            if (index < 0)
                throw new CoreArgumentValueTooLowException(nameof(index), index, 0);
            if (index >= Count)
                throw Count == 0
                    ? new CoreCollectionTooSmallException()
                    : new CoreArgumentValueTooHighException(nameof(index), index, Count - 1);

            _baseList[_startIndex + index] = value;
        }
    }


    /// <summary>
    /// startIndex may be larger than the base list's count; the window is then empty until the base
    /// list grows.
    /// </summary>
    public CoreListSegment(
        IList<TItem> baseList,
        int startIndex,
        int size,
        IEqualityComparer<TItem>? equalityComparer = null
    ) : base(equalityComparer)
    {
        if (baseList is null)
            throw new ArgumentNullException(nameof(baseList));
        if (startIndex < 0)
            throw new CoreArgumentValueTooLowException(nameof(startIndex), startIndex, 0);
        if (size < 0)
            throw new CoreArgumentValueTooLowException(nameof(size), size, 0);

        _baseList = baseList;
        _startIndex = startIndex;
        _size = size;
    }

    public CoreListSegment(
        IList<TItem> baseList,
        int startIndex,
        IEqualityComparer<TItem>? equalityComparer = null
    ) : base(equalityComparer)
    {
        if (baseList is null)
            throw new ArgumentNullException(nameof(baseList));
        if (startIndex < 0)
            throw new CoreArgumentValueTooLowException(nameof(startIndex), startIndex, 0);

        _baseList = baseList;
        _startIndex = startIndex;
        _size = -1;
    }


    /// <summary>
    /// Removes only the window's items, and later base items move down to fill the gap. The
    /// fallback loop runs backward so each base index stays valid.
    /// </summary>
    public override void Clear()
    {
        int count = Count;

        if (count == 0)
            return;

        switch (_baseList)
        {
            case ICoreRemoveRangeArray baseList:
                baseList.RemoveRange(_startIndex, count);

                break;

            case List<TItem> baseList:
                baseList.RemoveRange(_startIndex, count);

                break;

            default:
                for (int i = count - 1; i >= 0; i--)
                {
                    _baseList.RemoveAt(_startIndex + i);
                }

                break;
        }
    }

    /// <summary>
    /// Appends to the end of the base list. When the window is not full, the base list ends inside
    /// it, so its end is the window's end. The return value is relative to the window: with base
    /// count 5 and start 3, the item goes to base index 5 and 2 is returned.
    /// </summary>
    public override int Add(
        TItem item
    )
    {
        // A base list shorter than the start offset would put the appended item before the window.
        if (_baseList.Count < _startIndex)
            throw new CoreInvalidOperationException(
                this,
                new IndexOutOfRangeException(),
                nameof(Add)
            );

        if (IsFull)
            throw new CoreCollectionTooLargeException();

        int insertIndex = _baseList.Count;

        _baseList.Insert(insertIndex, item);

        return insertIndex - _startIndex;
    }

    public override void Insert(
        int index,
        TItem item
    )
    {
        if (index < 0)
            throw new CoreArgumentValueTooLowException(nameof(index), index, 0);

        if (IsFull)
            throw new CoreCollectionTooLargeException();

        if (_baseList.Count < _startIndex)
            throw new CoreCollectionTooSmallException();

        int count = Count;

        // index may equal Count, which adds at the window's end.
        if (index > count)
            throw new CoreArgumentValueTooHighException(nameof(index), index, count - 1);

        _baseList.Insert(index + _startIndex, item);
    }


    public override void RemoveAt(
        int index
    )
    {
        if (index < 0)
            throw new CoreArgumentValueTooLowException(nameof(index), index, 0);

        int count = Count;

        if (index >= count)
        {
            throw
                count == 0 ? new CoreCollectionTooSmallException() :
                new CoreArgumentValueTooHighException(nameof(index), index, count - 1);
        }

        // Base items after the removed one shift down; in a bounded window, this can pull the next
        // base item into view.
        _baseList.RemoveAt(index + _startIndex);
    }
}
