namespace quatelor.Framework.Models;

/// <summary>
/// A file extension such as ".json", used as a lookup key.
/// </summary>
public readonly record struct CoreFileExtension(string FileExtension)
{
	public bool IsEmpty => string.IsNullOrEmpty(FileExtension);
}
