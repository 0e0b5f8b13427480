/*
 * Priority queue whose priority ordering and next-higher-priority step come from a comparer and a
 * function supplied at construction, rather than being fixed by a subclass. The constructor hands
 * the storage, pooling and auto-clear settings to CorePrioritizedQueue and keeps the comparer, the
 * function and the default priority. The two protected overrides then relay each call from the
 * base class to them.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using quatelor.Framework.Components;
using quatelor.Framework.Enums;

namespace quatelor.Framework.Models;

/// <summary>
/// Prioritized queue class with customizable following behaviors:
/// <list type="bullet">
/// <item>Comparer for priorities, i.e. greater priority or lower</item>
/// <item>Getter for next higher priority priority</item>
/// </list>
/// </summary>
public sealed class CoreRelayComparerBasedPrioritizedQueue<TPriority, TItem> : CorePrioritizedQueue<TPriority, TItem>
{
    private readonly IComparer<TPriority> _priorityComparer;
    private readonly Func<TPriority, (bool, TPriority)> _getNextHigherPriority;

    public override TPriority DefaultPriority { get; }


    public CoreRelayComparerBasedPrioritizedQueue(
        eCoreTriState autoClear,
        int? initialCapacityPerPriority,
        TPriority defaultPriority,
        Func<TPriority, (bool found, TPriority priority)> getNextHigherPriority,
        IComparer<TPriority> priorityComparer,
        IEqualityComparer<TItem>? itemEqualityComparer,
        ICoreInstancePoolFactory instancePoolFactory,
        ICoreSuspendableRelayFactory suspendableRelayFactory)

        : base(autoClear, initialCapacityPerPriority, itemEqualityComparer, instancePoolFactory, suspendableRelayFactory)
    {
        // These checks run only after the base constructor has finished, because the base call
        // precedes the body.
        if (priorityComparer is null)
        {
            throw new ArgumentNullException(nameof(priorityComparer));
        }

        if (getNextHigherPriority is null)
        {
            throw new ArgumentNullException(nameof(getNextHigherPriority));
        }

        DefaultPriority = defaultPriority;

        _priorityComparer = priorityComparer;
        _getNextHigherPriority = getNextHigherPriority;
    }


    protected override int ComparePriority(TPriority x, TPriority y)
    {
        return _priorityComparer.Compare(x, y);
    }

    /// <summary>
    /// The tuple's priority is written to the out parameter even when found is false. Callers must
    /// therefore check the return value before using higherPriority.
    /// </summary>
    protected override bool TryGetNextHigherPriority(TPriority value, [MaybeNullWhen(false)] out TPriority higherPriority)
    {
        var (found, priority) = _getNextHigherPriority(value);

        higherPriority = priority;

        return found;
    }
}
