namespace quatelor.Framework.Models;

using quatelor.Framework.MemberTemplates;

/// <summary>
/// Orders numbered entries so that each comes after the entries it depends on.
/// </summary>
public interface ICoreSequenceDependencyTracker : ICoreClear
{
	IReadOnlyList<int> Sequence { get; }

	/// <summary>
	/// Adds an entry and returns its index.
	/// </summary>
	int AddEntry();
	/// <summary>
	/// Throws when the dependency would close a cycle.
	/// </summary>
	void AddDependency(int index, IEnumerable<int> dependedIndices);
	void AddDependency(int index, params int[] dependedIndices);
	/// <summary>
	/// Splits the sequence before each given index.
	/// </summary>
	IEnumerable<IReadOnlyList<int>> GetSequence(IEnumerable<int> splitIndices);
	IEnumerable<IReadOnlyList<int>> GetSequence(params int[] splitIndices);
}
