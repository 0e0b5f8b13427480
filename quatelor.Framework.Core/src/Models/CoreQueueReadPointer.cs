/*
 * Holds an immutable start index and item count for a span in a circular buffer whose capacity is
 * passed in. Move consumes items from the front and wraps the index once. GetSegments splits the
 * span at the buffer end: capacity 8, index 6 and count 5 give segments 2 and 3.
 */
using System;

namespace quatelor.Framework.Models;

internal readonly struct CoreQueueReadPointer
{
    internal int Index { get; }
    internal int Count { get; }

    internal CoreQueueReadPointer(int index, int count)
    {
        Index = index;
        Count = count;
    }

    public void Deconstruct(out int index, out int count)
    {
        index = Index;
        count = Count;
    }

    internal CoreQueueReadPointer Extend(int offset) => new(Index, Count + offset);
    internal CoreQueueReadPointer Move(int offset, int capacity)
    {
        int index = Index + offset;

        if(index >= capacity)
            index -= capacity;

        int count = Count - offset;
        return new CoreQueueReadPointer(index, count);
    }

    internal (int Segment1Length, int Segment2Length) GetSegments(int capacity)
    {
        int segment1Length = Math.Min(capacity - Index, Count);
        int segment2Length = Count - segment1Length;
        return (segment1Length, segment2Length);
    }
}
