/*
 * Converts glob patterns to regex pattern strings, and a non-null input promises a non-null
 * result.
 */
using System.Diagnostics.CodeAnalysis;

namespace quatelor.Framework.Components;

public interface ICoreGlobPatternToRegExPatternConverter
{
	[return: NotNullIfNotNull(nameof(pattern))]
	string? ConvertGlobPatternToRegExPattern(string? pattern);
}
