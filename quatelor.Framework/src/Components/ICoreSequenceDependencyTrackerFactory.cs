/*
 * Creates sequence dependency trackers, either untyped or typed by step, where the typed form
 * takes an optional step equality comparer.
 */
namespace quatelor.Framework.Components;

using quatelor.Framework.Models;

public interface ICoreSequenceDependencyTrackerFactory
{
    ICoreSequenceDependencyTracker CreateTracker();
    ICoreSequenceDependencyTracker<TStep> CreateTracker<TStep>(IEqualityComparer<TStep>? comparer = null);
}
