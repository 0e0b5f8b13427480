namespace quatelor.Framework.Models;

/// <summary>
/// Keeps the length prefix of a framed message once it is read, so that a call that finds the
/// body incomplete can resume without reading the prefix again.
/// </summary>
public sealed class CoreDeserializeState
{
	public bool LengthIsRead { get; private set; }

	public long Length { get; private set; }

	public void Set(long length)
	{
		Length = length;
		LengthIsRead = true;
	}

	/// <summary>
	/// Called after a message was read completely.
	/// </summary>
	public void Reset()
	{
		Length = 0;
		LengthIsRead = false;
	}
}
