using System;
using System.Collections;
using quatelor.Framework.MemberTemplates;

namespace quatelor.Framework.Models
{
	/// <summary>
	/// One read position of a multi pointer queue; disposing it releases the position.
	/// </summary>
	public interface ICoreMultiPointerQueueOutput : IDisposable, IEnumerable, ICoreCount, ICoreIsEmpty, ICoreIsThreadSafeProperty
	{
	}

	/// <summary>
	/// Typed variant of one read position of a multi pointer queue.
	/// </summary>
	public interface ICoreMultiPointerQueueOutput<TItem> : ICoreMultiPointerQueueOutput, ICoreQueueOutput<TItem>
	{
	}
}
