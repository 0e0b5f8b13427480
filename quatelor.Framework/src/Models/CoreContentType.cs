namespace quatelor.Framework.Models;

/// <summary>
/// A media type such as "application/json" with an optional encoding name such as "utf-8";
/// used as a lookup key, compared ordinally.
/// </summary>
public readonly record struct CoreContentType(string ContentType, string? Encoding = null)
{
	public static readonly CoreContentType Empty = default;

	public bool IsEmpty => string.IsNullOrEmpty(ContentType);
}
