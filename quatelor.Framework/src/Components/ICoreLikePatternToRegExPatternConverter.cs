/*
 * Converts LIKE patterns to regex pattern strings, and a non-null input promises a non-null
 * result.
 */
using System.Diagnostics.CodeAnalysis;

namespace quatelor.Framework.Components;

public interface ICoreLikePatternToRegExPatternConverter
{
	[return: NotNullIfNotNull(nameof(pattern))]
	string? ConvertLikePatternToRegExPattern(string? pattern);
}
