using System.Runtime.CompilerServices;
using quatelor.Framework.Enums;
using quatelor.Framework.Exceptions;

namespace quatelor.Framework.Helpers;

/// <summary>
/// Shared argument checks and defaults of the array-backed collections.
/// </summary>
public static class CoreArrayHelper
{
	/// <summary>
	/// Whether removed slots are cleared: by default only where the items hold references, so the
	/// collection does not keep removed objects alive.
	/// </summary>
	public static bool GetAutoClear<TItem>(eCoreTriState autoClear) => autoClear switch
	{
		eCoreTriState.True => true,
		eCoreTriState.False => false,
		_ => RuntimeHelpers.IsReferenceOrContainsReferences<TItem>(),
	};

	/// <summary>
	/// Checks a copy of count items from index of a source holding sourceCount items into array
	/// at arrayIndex. Returns the exception to throw, or null. With allowFewerItems a count past
	/// the source's end is allowed (a read that may return fewer items).
	/// </summary>
	public static Exception? CheckCopyToParameters(int index, int sourceCount, Array? array, int arrayIndex, int count, string? arrayName = null, bool allowFewerItems = false)
	{
		if (array is null)
			return new ArgumentNullException(arrayName ?? nameof(array));
		if (index < 0)
			return new CoreArgumentValueTooLowException(nameof(index), index, 0);
		if (arrayIndex < 0)
			return new CoreArgumentValueTooLowException(nameof(arrayIndex), arrayIndex, 0);
		if (count < 0)
			return new CoreArgumentValueTooLowException(nameof(count), count, 0);
		if (index > sourceCount)
			return new CoreArgumentValueTooHighException(nameof(index), index, sourceCount);
		if (!allowFewerItems && count > sourceCount - index)
			return new CoreArgumentValueTooHighException(nameof(count), count, sourceCount - index);
		if (count > array.Length - arrayIndex)
			return new CoreArgumentValueTooHighException(nameof(count), count, array.Length - arrayIndex);
		return null;
	}
}
