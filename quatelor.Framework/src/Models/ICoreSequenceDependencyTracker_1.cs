namespace quatelor.Framework.Models;

using quatelor.Framework.MemberTemplates;

/// <summary>
/// Orders steps so that each comes after the steps it depends on.
/// </summary>
public interface ICoreSequenceDependencyTracker<TStep> : ICoreClear
{
	IReadOnlyList<TStep> Sequence { get; }

	void RegisterStep(TStep step);
	void RegisterStep(TStep step, IEnumerable<TStep> dependedSteps);
	void RegisterStep(TStep step, params TStep[] dependedSteps);
	/// <summary>
	/// Adds dependencies to a step.
	/// </summary>
	void RegisterDependency(TStep step, IEnumerable<TStep> dependedSteps);
	void RegisterDependency(TStep step, params TStep[] dependedSteps);
	IEnumerable<IReadOnlyList<TStep>> GetSequence(IEnumerable<TStep> splitSteps);
	IEnumerable<IReadOnlyList<TStep>> GetSequence(params TStep[] splitSteps);
}
